/*
 * Lets the player choose a difficulty mode. Show slides the mode grid up into view, and each click
 * handler stores a mode number of 1, 2 or 3 through GameSharedPref before loading the upgrade
 * scene.
 */
using UnityEngine;
using Rooster;
using DG.Tweening;

public class PanelGameMode : MonoBehaviour
{
    static PanelGameMode instance;
    public static PanelGameMode Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (PanelGameMode)FindObjectOfType(typeof(PanelGameMode));
            }
            return instance;
        }
    }
    Vector3 posCurrent;
	public UIGrid gridGameMode;
    Transform trans;
    void Awake()
    {
        trans = transform;
        posCurrent = trans.position;
    }
    public void Show(Vector3 position)
    {
        // The grid is reset to local y -500 before tweening to y -280 over 0.5 seconds, so every
        // call replays the full slide from the same start, whatever position is passed.
        gridGameMode.transform.localPosition = new Vector3(0f, -500f, 0f);
        gridGameMode.transform.DOLocalMoveY(-280f, 0.5f);
    }
    public void Hide()
    {
    }
    public void OnClickCasule()
    {
        // The mode numbers are 1 for this button, 2 for Tough and 3 for Heroic, and each is stored
        // before the scene load begins.
        GameSharedPref.SetCurrentMode(1);
        Application.LoadLevel(Constants.UPGRADE_SCENE);
    }

    public void OnClickTough()
    {
        GameSharedPref.SetCurrentMode(2);
        Application.LoadLevel(Constants.UPGRADE_SCENE);
    }

    public void OnClickHeroic()
    {
        GameSharedPref.SetCurrentMode(3);
        Application.LoadLevel(Constants.UPGRADE_SCENE);
    }
}
