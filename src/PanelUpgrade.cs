/*
 * Shows the next upgrade for one tower and buys it. The tower's saved TowerPref is found by its
 * towerAnim, and number_upgrade counts the upgrades already bought, with 3 as the limit. Init must
 * run first, because OnClickUpgrade uses the towerPref and towerUpgrade it sets. A purchase adds
 * the upgrade's stats to the pref, saves the prefs, redraws the text and stars, then takes the
 * cost from the player's money.
 */
using UnityEngine;
using System;

public class PanelUpgrade : MonoBehaviour 
{
	public UISprite avatar;
	public UILabel lbTowerName;
	public UILabel lbDescription;
	public UILabel lbCost;
	public GameObject[] stars;
	
	private TowerPref towerPref;
	
	private static PanelUpgrade instance;
	
	public static PanelUpgrade Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (PanelUpgrade) FindObjectOfType(typeof(PanelUpgrade));
			}
			return instance;
		}
	}
	
	public TowerAI towerAI
	{
		get;
		set;
	}
	
	private TowerUpgrade towerUpgrade;
	
	public void Init(TowerAI towerAI)
	{
		// The panel is reused from tower to tower and ShowStar only turns stars on, so all of them
		// are cleared first.
		for (int i = 0; i < stars.Length; i++) {
			stars[i].SetActive(false);
		}
		
		this.towerAI = towerAI;
		towerPref = TowerConfig.Instance.GetTowerPref(towerAI.towerAnim);
		avatar.spriteName = towerAI.towerAnim;
		// At the limit the description alone is shown and towerUpgrade is left as it was.
		if (towerPref.number_upgrade == 3)
		{
			lbDescription.text = EncryptManager.decode("ORMZTnsdBhwJSg1VOggDFxM=");
		}
		else
		{
			towerUpgrade = towerAI.towerUpgrades[towerPref.number_upgrade];
		}
		lbTowerName.text = towerAI.towerName;
		
		UpdateText();
		ShowStar();
	}
	
	public void OnClickUpgrade()
	{
		// Does nothing at the limit or when the coins are short of the cost.
		if (towerPref.number_upgrade == 3 || GameSharedPref.GetCoin() < towerUpgrade.cost)
			return;
		
		// UpdateText moves towerUpgrade on to the next upgrade, so this one's cost is kept first.
		float cost = towerUpgrade.cost;
		towerPref.number_upgrade++;
		// Upgrade values are hundredths of the stat, so an attack of 50 adds 0.5; attack time goes
		// down while the others go up.
		towerPref.attack += towerUpgrade.attack/100f;
		towerPref.range += towerUpgrade.range/100f;
		towerPref.time_attack -= towerUpgrade.timeAttack/100f;
		towerPref.time_impact += towerUpgrade.timeImpact/100f;
		
		// Rounds each stat to one decimal, so 1.234 becomes 1.2.
		towerPref.attack = (float)Math.Round(towerPref.attack, 1);
		towerPref.range = (float)Math.Round(towerPref.range, 1);
		towerPref.time_attack = (float)Math.Round(towerPref.time_attack, 1);
		towerPref.time_impact = (float)Math.Round(towerPref.time_impact, 1);
		
		TowerConfig.Instance.SaveTower();
		UpdateText();
		ShowStar();
		
		// UpdateMoney adds the change it is given and shows the new total, so the cost goes in negative.
		SelectionManager.Instance.UpdateMoney((int) (-cost));
	}
	
	public void UpdateText()
	{
		if (towerPref.number_upgrade == 3)
		{
			lbDescription.text = EncryptManager.decode("ORMZTnsdBhwJSg1VOggDFxM=");
			ShowStar();
			return;
		}
			
		
		// The next upgrade is the one at index number_upgrade, which is 0 to 2 here because of the
		// early return above.
		towerUpgrade = towerAI.towerUpgrades[towerPref.number_upgrade < 3 ? towerPref.number_upgrade : 2];
		lbCost.text = towerUpgrade.cost.ToString() + EncryptManager.decode("VDEOB0A=");
		
		
		// Fills the four placeholders in the description with this upgrade's attack, range and two
		// time values.
		lbDescription.text = towerUpgrade.description.Replace(EncryptManager.decode("LxM8"), towerUpgrade.attack.ToString())
								.Replace(EncryptManager.decode("LwA8"), towerUpgrade.range.ToString())
								.Replace(EncryptManager.decode("LwYIMw=="), towerUpgrade.timeImpact.ToString())
								.Replace(EncryptManager.decode("LwYAMw=="), towerUpgrade.timeAttack.ToString());
	}
	
	private void ShowStar()
	{
		// Lights one star per upgrade bought, so stars needs at least three entries.
		for (int i = 0; i < towerPref.number_upgrade; i++) {
			stars[i].SetActive(true);
		}
	}
}
