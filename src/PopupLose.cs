using Rooster;
using UnityEngine;

/// <summary>
/// End-of-level lose popup: queues the defeat achievement and offers replay or the map. It stays
/// active in the scene and is hidden by its tweens, so that FindObjectOfType finds it.
/// </summary>
public class PopupLose : MonoBehaviour
{
    #region Singleton: PopupLose
    static PopupLose instance;
    public static PopupLose Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (PopupLose)FindObjectOfType(typeof(PopupLose));
            }
            return instance;
        }
    }
    #endregion
    public TweenAlpha tweenAlpha;
    public TweenPosition tweenPosition;

    public void Show()
    {
        SingletonGame<AchivementManager>.Instance.AddObject(AchivementManager.GetDefeat);
        SingletonGame<AchivementManager>.Instance.CheckAchievement();

        tweenAlpha.PlayForward();
        tweenPosition.PlayForward();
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
