using UnityEngine;
using System.Collections;
using Rooster;

/// <summary>
/// Achievement screen that lists every achievement with its progress and reward.
/// </summary>
public class AchievementScene : SingletonGame<AchievementScene>
{
    public GameObject achievementItemPref;

    public UIGrid gridMain;

    void Start()
    {
        StartCoroutine(ShowAchievements());
    }

    /// <summary>
    /// AchivementManager fills its list in its own Start, so the rows are made once the list is
    /// there. Rows are named by index so the grid keeps the list order.
    /// </summary>
    private IEnumerator ShowAchievements()
    {
        while (SingletonGame<AchivementManager>.Instance.achieList.Count == 0)
        {
            yield return null;
        }
        var list = SingletonGame<AchivementManager>.Instance.achieList;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = NGUITools.AddChild(gridMain.gameObject, achievementItemPref);
            go.name = "Achievement" + i.ToString("00");
            go.GetComponent<AchievementItem>().SetAchievement(list[i]);
        }

        // Reposition is called after all rows are added so that the grid lays them out once.
        gridMain.Reposition();
    }

    public void OnClickExit()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        // The back button and Escape both load the map.
        Application.LoadLevel(Constants.WORLD_SCENE);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.LoadLevel(Constants.WORLD_SCENE);
    }
}
