/*
 * Holds each tower's saved stats as TowerPref entries, stored through GameSharedPref as the string
 * built by LevelLoader.ExportDataString. On a first run, Awake builds an entry from each TowerAI's
 * defaults in towerList and saves them. Later runs load the saved data and, when there are fewer
 * entries than towers, append an entry for each tower whose towerAnim matches no saved name. Other
 * classes look an entry up by name, change it and call SaveTower to persist the whole set. The
 * instance is kept across scene loads.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class TowerPref
{
	public string name;
	public float attack;
	public float range;
	public float time_attack;
	public float time_impact;
	public float cost;
	public float time_create;
	public int yield;
	/// <summary>
	/// Left out of the initializers below, so new entries start at 0 upgrades.
	/// </summary>
	public int number_upgrade;
}

public class TowerData
{
	public TowerPref[] tower_power;
}

public class TowerConfig : MonoBehaviour
{
	public List<TowerAI> towerList;
	public List<TowerItem> towerItemList;
	
	private static TowerConfig instance;
	
	public static TowerConfig Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (TowerConfig) FindObjectOfType(typeof(TowerConfig));
				// Kept across scene loads once it is first found through this accessor.
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
	
	public TowerData towerData
	{
		get;
		set;
	}
	
	public void Init()
	{
	}
	
	void Awake()
	{
		if (GameSharedPref.GetTowerData () == null) 
		{		
			List<TowerPref> prefs = new List<TowerPref>();
			foreach (var item in towerList) {
				float timeCreated = 0;
				int yieldBonus = 0;
				TowerPref pref = new TowerPref() { 
					name = item.towerAnim, 
					attack = item.attack, 
					range = item.range, 
					time_attack = item.timeAttack, 
					time_impact = item.timeImpact, 
					cost = item.cost, 
					time_create = timeCreated,
					yield = yieldBonus,
				};
				
				prefs.Add(pref);
			}
			
			towerData = new TowerData();
			towerData.tower_power = prefs.ToArray();
			GameSharedPref.SaveTower(LevelLoader.ExportDataString(towerData));
		} 
		
		else 
		{
			towerData = GameSharedPref.GetTowerData();
			List<TowerAI> lst = new List<TowerAI>();
			// Adding happens only when the saved array is shorter than towerList; with an empty
			// saved array the inner loop never runs, so no tower is added.
			if (towerData.tower_power.Length < towerList.Count)
			{
				foreach (var item in towerList) {
					foreach (TowerPref pref in towerData.tower_power) {
						// The lookup does not depend on the loop's pref; it matches by towerAnim
						// and, as SingleOrDefault does, throws if two saved entries share a name.
						var savedPref = towerData.tower_power.SingleOrDefault(d => d.name == item.towerAnim);
						if (savedPref == null)
						{
							lst.Add(item);
							break;
						}
					}
				}
				
				foreach (var item in lst) {
					float timeCreated = 0;
					int yieldBonus = 0;
					TowerPref pref = new TowerPref() { 
						name = item.towerAnim, 
						attack = item.attack, 
						range = item.range, 
						time_attack = item.timeAttack, 
						time_impact = item.timeImpact, 
						cost = item.cost, 
						time_create = timeCreated,
						yield = yieldBonus,
					};
					
					// The array is rebuilt once for each tower added.
					var pres = towerData.tower_power.ToList();
					pres.Add(pref);
					towerData.tower_power = pres.ToArray();
				}
				
				GameSharedPref.SaveTower(LevelLoader.ExportDataString(towerData));
			}
		}
	}
	
	public TowerPref GetTowerPref(string towerName)
	{
		// Null when no entry has this name.
		return towerData.tower_power.SingleOrDefault(d => d.name == towerName);
	}
	
	public List<TowerAI> GetListSelectionTowerAI()
	{
		// Names map to towers in the saved order, and a name with no match in towerList adds null.
		List<string> towerStrList = GameSharedPref.GetTowerSelectionList();
		List<TowerAI> lstTower = new List<TowerAI>();
		for (int i = 0; i < towerStrList.Count; i++) {
			string towerStr = towerStrList[i];
			var tower = towerList.SingleOrDefault(d => d.towerAnim == towerStr);
			lstTower.Add(tower);
		}
		
		return lstTower;
	}
	
	public bool IsTowerHasPut(string towerAnim)
	{
		// True when the name is in the saved selection list.
		return GameSharedPref.GetTowerSelectionList().SingleOrDefault(d => d == towerAnim) != null;
	}
	
	public TowerItem GetTowerItemByName(string towerName)
	{
		return towerItemList.SingleOrDefault(d => d.tower.towerAnim == towerName);
	}
	
	public void SaveTower()
	{
		GameSharedPref.SaveTower(LevelLoader.ExportDataString(towerData));
	}
}
