/*
 * One tower card in the selection screen, and towerAI must be set before Init. Init fills the
 * texts and picks the icon and frame sprites by whether the tower is bought, lighting the card if
 * it is already equipped. Clicking a bought icon equips it. The buy button spends coins when there
 * are enough, marks the tower bought and equips it without warnings; otherwise it opens the shop
 * scene. EquipTower puts the tower in the first free SelectionItem slot and reports achievements
 * and analytics, or warns when it is already equipped or no slot is free.
 */
using UnityEngine;
using Spine.Unity;
using Rooster;
using System.Linq;

public class TowerSelectionItem : MonoBehaviour
{
	public UILabel txtName;
	public UILabel txtDescription;
	public UILabel txtCost;
	public UILabel txtCostBuy;
	public UISprite icon;
	public GameObject buttonBuy;
    public TowerAI towerAI { get; set; }
    public UISprite khungicon;
    public UISprite lightSelect;

    public void Init()
    {
        txtName.text = towerAI.towerName;
        txtDescription.text = towerAI.description;
        txtCost.text = towerAI.buyCost + "$";
        txtCostBuy.text = towerAI.cost + "$";
        if (GameSharedPref.IsTowerBuy(towerAI.towerAnim))
        {
            icon.spriteName = towerAI.towerAnim;
            buttonBuy.SetActive(false);
            khungicon.spriteName = EncryptManager.decode("HxoUAEkyCA0HQDcBARARAA==");
            if (TowerConfig.Instance.IsTowerHasPut(towerAI.towerAnim))
            {
                lightSelect.gameObject.SetActive(true);
            }
        }
        else
        {
            // Unbought towers use the animation name plus a decoded suffix as their sprite; buying
            // switches to the plain name.
            icon.spriteName =  towerAI.towerAnim+EncryptManager.decode("KxYIHU8PDQsM");
            khungicon.spriteName = EncryptManager.decode("HxoUAEkyCA0HQDcBARARAEExQgICBQ==");
        }
    }

	public void OnIconClick()
	{
		SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        // Clicks on unbought icons only play the sound.
        if (!GameSharedPref.IsTowerBuy(towerAI.towerAnim))
        {
            return;
        }
        EquipTower(true);
	}

    void EquipTower(bool showWarning)
    {
        // This check refuses a second copy, so equipping through this method never puts the same
        // tower in two slots.
        SelectionItem currentSelection = SelectionManager.Instance.selectionItemList.SingleOrDefault(d => d.HasPut && d.towerAI.towerAnim == towerAI.towerAnim);
        if (currentSelection == null)
        {
            SelectionItem emptySelection = SelectionManager.Instance.selectionItemList.FirstOrDefault(d => !d.HasPut);
            if (emptySelection != null)
            {
                lightSelect.gameObject.SetActive(true);
                emptySelection.Put(towerAI);
                if (towerAI.towerType == TowerType.Tesla)
                {
                    AchivementManager.Instance.AddObjectAndCheck(AchivementManager.EquipTesla);
                }
                else if (towerAI.towerType == TowerType.Laser)
                {
                    AchivementManager.Instance.AddObjectAndCheck(AchivementManager.EquipLaser);
                }
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.EquipTower, EncryptManager.decode("MQMUB15NNQEfSxpVVEc=") + towerAI.towerName);
            }
            else
            {
                // After a purchase showWarning is false, so a full slot list leaves the tower
                // bought but unequipped, with no message.
                if (showWarning)
                {
                    PopupConfirm.Instance.Show(EncryptManager.decode("IxMTAEcDBg=="), EncryptManager.decode("LR0USVwIQQgdQgRVGwkRAxQHXk0SAQVLSAEBEBEAEkA="), () => { });
                }
            }
        }
        else
        {
            // An already equipped tower opens an info popup whose Yes action does nothing.
            PopupConfirm.Instance.Show(EncryptManager.decode("IxMTAEcDBg=="), EncryptManager.decode("IBoAGg46BA8YQQZVBxRUFxAbRx0RCwwOCRkcAhUWGEA="), () => { });
        }
    }

	public void OnButtonBuyClick()
	{
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        // For example, with 300 coins and a buy cost of 250 the purchase goes through and
        // UpdateMoney receives -250; with 200 coins the shop scene loads instead.
        if (GameSharedPref.GetCoin() >= towerAI.buyCost)
        {
            GameSharedPref.SetTowerBuy(towerAI.towerAnim);
            buttonBuy.SetActive(false);
            khungicon.spriteName = EncryptManager.decode("HxoUAEkyCA0HQDcBARARAA==");
            icon.spriteName = towerAI.towerAnim;
            SelectionManager.Instance.UpdateMoney((int)(-towerAI.buyCost));
            AchivementManager.Instance.AddObjectAndCheck(AchivementManager.BuyTowers);
            GoogleAnalyticManager.Instance.ReportEvent(EventCategory.BuyTower, EncryptManager.decode("NgcYTnoCFgsaDlJV") + towerAI.towerName + EncryptManager.decode("VA5BLUEED05SDg==") + GameSharedPref.GetCoin() + EncryptManager.decode("VA5BI08VQQINWA0ZTl1U") + (GameSharedPref.GetMaxLevel() + 1));
            EquipTower(false);
        }
        else
        {
            Application.LoadLevel(Constants.SHOP_SCENE);
        }
	}

    public void ResetLightSelect()
    {
        lightSelect.gameObject.SetActive(false);
    }
}
