/*
 * A level button on the map that bobs up and down, shows a locked, playable or cleared sprite with
 * its level number, and lights one star child per star earned. A click stores its level as the
 * current one and opens the game mode panel at its position. The star children are gathered in
 * OnEnable, before SetStateLevelItem reads them.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UILevelItem : MonoBehaviour 
{
	private UISprite sprite;
	private UILabel txtNumberLevel;
	private Transform star;
	private UIGrid gridStar;
	
	private List<GameObject> stars;
	
	public int currentLevel
	{
		get;
		set;
	}
	
	void Awake()
	{
		stars = new List<GameObject>();
		sprite = GetComponent<UISprite>();
		// Moves 4 units up and back every 1.5 s, forever.
		transform.DOLocalMoveY(transform.localPosition.y + 4, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		
		txtNumberLevel = transform.FindChild(EncryptManager.decode("IAoVIFsAAwsaYg0DCws=")).GetComponent<UILabel>();
	}
	
	void OnEnable()
	{
		star = transform.FindChild(EncryptManager.decode("BwYAHA=="));
		if (star != null)
		{
			gridStar = star.GetComponent<UIGrid>();
			foreach (Transform item in star.transform)
			{
				item.gameObject.SetActive(false);
				stars.Add(item.gameObject);
			}
		}
	}
	
	public void OnClick()
	{
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
		GameSharedPref.SetCurrentLevel(currentLevel);
		PanelGameMode.Instance.Show(transform.position);
	}
	
	public void SetStateLevelItem(LevelItemEnum type, int level)
	{
		switch (type)
		{
		case LevelItemEnum.LOCK:
			sprite.spriteName = EncryptManager.decode("GBcXC0IyCBoNQzcZAQQf");
			break;
		case LevelItemEnum.PLAY:
			sprite.spriteName = EncryptManager.decode("GBcXC0IyCBoNQzcFAgYN");
			break;
		case LevelItemEnum.CLEAR:
			sprite.spriteName = EncryptManager.decode("GBcXC0IyCBoNQzcWAgIVAA==");
			break;
		}
		
		txtNumberLevel.text = level.ToString();
		if (star != null)
		{
			int starNumb = GameSharedPref.GetStar(level);
			// Indexes the star children by the stars earned, so the star group needs at least that
			// many children.
			for (int i = 0; i < starNumb; i++)
			{
				stars[i].SetActive(true);
			}
			// Lays the grid out again after stars are turned on.
			gridStar.Reposition();
		}
	}
}
