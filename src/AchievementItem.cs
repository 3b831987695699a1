using UnityEngine;
using Rooster;

/// <summary>
/// One row of the achievement list. Clicking a row whose goal is reached and whose reward is not
/// taken yet pays the reward once.
/// </summary>
public class AchievementItem : MonoBehaviour
{
    public UILabel txtDescription;
    public UILabel txtProgress;
    public UILabel txtReward;

    private AchivementGame achie;

    public void SetAchievement(AchivementGame achie)
    {
        this.achie = achie;
        txtDescription.text = SingletonGame<AchivementManager>.Instance.GetDescription(achie.title);
        txtProgress.text = Mathf.Min(achie.currentNumber, achie.maxNumber) + "/" + achie.maxNumber;
        txtReward.text = achie.coinReward + "$";
    }

    public void OnClick()
    {
        if (achie.currentNumber >= achie.maxNumber && !SingletonGame<AchivementManager>.Instance.IsPassed(achie.title, achie.id))
        {
            SingletonGame<AchivementManager>.Instance.SetPassedAchievement(achie.title, achie.id);
            GameSharedPref.SetCoin(achie.coinReward);
            SingletonGame<GPSManager>.Instance.UnLockAchievement(achie.aGoogleGame, null);
            SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
            SetAchievement(achie);
        }
    }
}
