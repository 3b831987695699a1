/*
 * Fills one row of the tower info list from a TowerAI: icon, name, attack, range with a
 * target-type note, attack interval, impact time, cost with a refund value, and the first
 * upgrade's text. Label prefixes and suffixes come from EncryptManager.decode. Rows for a zero
 * attack or a zero impact time are hidden.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;
using Rooster;

/// <summary>
/// cot o compoment TowerInfoScene cho phan prefab TowerInfoItem
/// nhung day la 1 item trong scroll nen class nay ko the full compoment nen cho no compoment TowerInfoScene cho de truy suat bien
/// </summary>
public class TowerInfoItem : MonoBehaviour
{
    public UISprite 	iconTower;
    public UILabel 		txtTowerName;
    public UILabel 		txtAttack;
    public UILabel 		txtRange;
    public UILabel 		txtTimeAttack;
    public UILabel 		txtTimeImpact;
    public UILabel 		txtUpgrade1;
	public UILabel 		txtCost;
    TowerAI			towerAI;
	public void SetTowerInfo(TowerAI towerAI)
	{
        this.towerAI = towerAI;
		// Refund is floor(cost/2 + cost*0.12), which is 62 percent of the cost; cost 100 gives 62,
		// and cost 75 gives 46.5, floored to 46.
		int recoverCost = Mathf.FloorToInt(towerAI.cost / 2f + towerAI.cost * 0.12f);
		iconTower.spriteName = towerAI.towerAnim;
		txtTowerName.text = towerAI.towerName;
		//Attack
		txtAttack.text = EncryptManager.decode("NQYVD00GQVRIdVhFKCEyNCcocw==") + towerAI.attack.ToString() + EncryptManager.decode("VDYsKXVAPA==");
        string targetType = string.Empty;
		// For features other than TrueShot and MultiTarget, targetType stays empty, so the range
		// label ends at its suffix.
		switch(towerAI.towerFeature)
		{
			case TowerFeature.TrueShot:{
				// Within TrueShot, Laser and Rocket share one note and every other type gets the
				// second.
				if(towerAI.towerType == TowerType.Laser || towerAI.towerType == TowerType.Rocket)
				{	//laser
					targetType = EncryptManager.decode("FQAEDw4ZABwPSxw=");
				}
				else//frozen
					targetType = EncryptManager.decode("BxsPCUIIQRoJXA8QGg==");
			}
            break;
            case TowerFeature.MultiTarget://many target
            targetType = EncryptManager.decode("FQAOG0AJQRoJXA8QGg==");
            break;
        }

        txtRange.text = EncryptManager.decode("JhMPCUtNW04zHlgzKCEyNCcz") + towerAI.range.ToString() + EncryptManager.decode("VAYIAkseOkM1Akg=") + targetType;
        txtTimeAttack.text = EncryptManager.decode("IBsMCw4sFRoJTQNVVEcvQlEoaCsnKC5z") + towerAI.timeAttack.ToString() + EncryptManager.decode("VAEEDUEDBR0zAzU=");
        txtTimeImpact.text = EncryptManager.decode("Jx4OGQ5XQTVYHi4zKCEyNDw=") + towerAI.timeImpact.ToString()+ EncryptManager.decode("VAEEDUEDBR0zAzU=");
        txtCost.text = EncryptManager.decode("Nx0SGg5XQTVYHi4zKCEyNDw=") + towerAI.cost+EncryptManager.decode("UClMMwJNFB4PXAkRC0dOUjpeHisnKC5oLig=")+ recoverCost  + EncryptManager.decode("UClMMw==");
        // Indexes towerUpgrades[0], so each tower needs at least one upgrade entry.
        txtUpgrade1.text = EncryptManager.decode("IQIGHE8JBE4cQR8QHEdOUg==") + GetString (towerAI.towerUpgrades [0]);
		// These lines only hide labels; nothing here re-enables them for a later call.
		if(towerAI.attack == 0)
			txtAttack.gameObject.SetActive(false);

		if(towerAI.timeImpact == 0)
			txtTimeImpact.gameObject.SetActive(false);

	}

	string GetString(TowerUpgrade towerUpgrade)
	{
		// Each Replace swaps every occurrence of its placeholder token, one for the upgrade's
		// attack value and one for its impact time.
		return  towerUpgrade.description.
						Replace(EncryptManager.decode("LxM8"), towerUpgrade.attack.ToString()).
						Replace(EncryptManager.decode("LwYIMw=="), towerUpgrade.timeImpact.ToString());
	}
} 
