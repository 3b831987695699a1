/*
 * Shows a tower's icon in the upgrade grid and, on click, opens that tower's upgrade details.
 */
using UnityEngine;

public class TowerIcon : MonoBehaviour 
{
	private UISprite sprite;
	
	public TowerAI towerAI
	{
		get;
		set;
	}
	
	void OnEnable()
	{
		sprite = GetComponent<UISprite>();
	}
	
	public void Init()
	{
		sprite.spriteName = towerAI.iconImage;
	}
	
	public void OnClick()
	{
		UpgradesManager.Instance.LoadUpgradeInformation(towerAI);
	}
}
