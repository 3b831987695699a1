/*
 * Controls the shop scene. It shows the stored coin total, plays a sound at 0.05 and 0.55 seconds
 * after load, returns to the upgrade scene on the back button and refreshes the total when
 * ShopItem calls UpdateMoney after a purchase.
 */
using UnityEngine;
using Rooster;
using DG.Tweening;

public class ShopManager : SingletonGame<ShopManager>
{
	public UILabel txtMoney;

    #region unity

    void Awake()
    {
        txtMoney.text = GameSharedPref.GetCoin() + "$";
        DOTween.Sequence().AppendInterval(0.05f).AppendCallback(() => { Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEG")); });
        DOTween.Sequence().AppendInterval(0.55f).AppendCallback(() => { Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEG")); });
    }

	#endregion

    public void OnClickBackToSelectionScene()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        Application.LoadLevel(Constants.UPGRADE_SCENE);
    }

    public void OnFinish()
    {
    }


    public void UpdateMoney()
    {
		txtMoney.text = GameSharedPref.GetCoin() + "$";
    }
}
