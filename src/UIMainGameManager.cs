using DG.Tweening;
using UnityEngine;

/// <summary>
/// In-game UI: the tower bar slides away while a tower is dragged and back after, and the in-game
/// popup root closes. IsTouch is true while a tower is dragged.
/// </summary>
public class UIMainGameManager : MonoBehaviour
{
    public static bool IsTouch;

    private static UIMainGameManager instance;

    public GameObject root;

    private float panelY;
    private Vector3 rootScale;

    public static UIMainGameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIMainGameManager>();
            }
            return instance;
        }
    }

    void Start()
    {
        panelY = GameManager.Instance.panelTower.position.y;
        rootScale = root.transform.localScale;
    }

    /// <summary>
    /// Slides the bar 2 units down, out of view. It stays active, so the dragged item keeps its
    /// drag and release.
    /// </summary>
    public void HidePanelTower()
    {
        DOTween.Kill(GameManager.Instance.panelTower);
        GameManager.Instance.panelTower.DOMoveY(panelY - 2f, 0.2f);
    }

    public void ShowPanelTower()
    {
        DOTween.Kill(GameManager.Instance.panelTower);
        GameManager.Instance.panelTower.DOMoveY(panelY, 0.2f);
    }

    /// <summary>
    /// Shrinks the root away, then hides it with its scale given back for the next opening.
    /// </summary>
    public void HideRoot()
    {
        root.transform.DOScale(0, 0.2f).OnComplete(HideRootNotTween);
    }

    /// <summary>
    /// Hiding stops a running shrink, so the scale is given back here too.
    /// </summary>
    public void HideRootNotTween()
    {
        root.SetActive(false);
        root.transform.localScale = rootScale;
    }
}
