/*
 * Builds the upgrade screen's tower grid from the towers the player has bought, sorted by buyCost
 * from lowest. Each tower gets a TowerIcon, named after its cost, and the first one's details are
 * loaded into PanelUpgrade. Icons send their clicks back through LoadUpgradeInformation.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class UpgradesManager : MonoBehaviour 
{
	private static UpgradesManager instance;
	
	public UIGrid gridTower;
	public TowerIcon towerPrefap;
	
	public static UpgradesManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (UpgradesManager) FindObjectOfType(typeof(UpgradesManager));
			}
			return instance;
		}
	}
	
	void Start()
	{
		LoadTowers();
	}
	
	public void LoadTowers()
	{
		List<TowerAI> towerList = TowerConfig.Instance.towerList.OrderBy(d => d.buyCost).ToList();
		List<TowerAI> towers = new List<TowerAI>();
		foreach (TowerAI item in towerList) {
			if (GameSharedPref.IsTowerBuy(item.towerAnim))
			{
				towers.Add(item);
			}
		}
		
		for (int i = 0; i < towers.Count; i++) {
			TowerAI item = towers[i];
			GameObject constructionItemObj = NGUITools.AddChild(gridTower.gameObject, towerPrefap.gameObject);
			constructionItemObj.name = item.buyCost.ToString();
			TowerIcon towerIcon = constructionItemObj.GetComponent<TowerIcon>();
			towerIcon.towerAI = item;
			towerIcon.Init();
			
			// The cheapest bought tower is shown first; with no towers bought the panel is not
			// filled.
			if (i == 0)
				LoadUpgradeInformation(item);
		}
		gridTower.Reposition();
	}
	
	public void LoadUpgradeInformation(TowerAI towerAI)
	{
		PanelUpgrade.Instance.Init(towerAI);
	}
}
