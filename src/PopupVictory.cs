using Rooster;
using UnityEngine;

/// <summary>
/// End-of-level win popup: saves the stars and the score, queues the win achievements and offers
/// replay or the map. It stays active in the scene and is hidden by its tweens, so that
/// FindObjectOfType finds it.
/// </summary>
public class PopupVictory : MonoBehaviour
{
    #region Singleton: PopupVictory
    static PopupVictory instance;
    public static PopupVictory Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (PopupVictory)FindObjectOfType(typeof(PopupVictory));
            }
            return instance;
        }
    }
    #endregion
    public TweenAlpha tweenAlpha;
    public TweenPosition tweenPosition;
    public GameObject[] stars;

    /// <summary>
    /// Wave mode gives 3 stars with every life kept, 2 with at least half, else 1; timer mode
    /// always gives 3.
    /// </summary>
    public void Show()
    {
        int star = 3;
        if (LevellManager.Instance.IsWaveMode)
        {
            int life = LevellManager.Instance.levelData.life;
            int lifeKept = ModeWave.Instance.NumberLife;
            if (lifeKept >= life)
            {
                star = 3;
            }
            else if (lifeKept * 2 >= life)
            {
                star = 2;
            }
            else
            {
                star = 1;
            }
        }

        GameSharedPref.SetStar(star);
        GameSharedPref.SaveTotalStar();
        GameSharedPref.SaveScore(GameManager.Instance.totalPoint);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < star);
        }

        SingletonGame<AchivementManager>.Instance.AddObject(AchivementManager.GetVictory);
        SingletonGame<AchivementManager>.Instance.AddObject(GetWinLevelTitle(), GameSharedPref.GetCurrentLevel());
        SingletonGame<AchivementManager>.Instance.CheckAchievement();

        tweenAlpha.PlayForward();
        tweenPosition.PlayForward();
    }

    private string GetWinLevelTitle()
    {
        if (GameSharedPref.GetCurrentMode() == 2)
        {
            return AchivementManager.WinLevelNormal;
        }
        else if (GameSharedPref.GetCurrentMode() == 3)
        {
            return AchivementManager.WinLevelHard;
        }
        return AchivementManager.WinLevelEasy;
    }

    public void OnClickReplay()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        Application.LoadLevel(Constants.GAME_SCENE);
    }

    public void OnClickMap()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        Application.LoadLevel(Constants.WORLD_SCENE);
    }
}
