/*
 * Sets up the level map scene. Awake optionally wipes saved prefs, writes first-run defaults,
 * starts both tween engines, tower config, game state and analytics, and updates the achievement
 * badge a moment later. Start shows every level up to the saved maximum as cleared and the next
 * one as playable, keeps a single OpenIABEventManager, scrolls far progress into view, hides the
 * banner and preloads cross ads. The other handlers open popups or load scenes, and Escape asks to
 * quit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Rooster;
using DG.Tweening;

public class UIMapManager : SingletonGame<UIMapManager> 
{
	public List<UILevelItem> levelItems;
	public bool clearData;
	public UIGrid gridMap;
	public GameObject noticeObj;
	public UILabel txtNotification;
	
	void Awake () 
	{
		if (clearData)
		{
			// Runs before the first-run check, so everything in PlayerPrefs is gone before that
			// check reads it.
			PlayerPrefs.DeleteAll();
		}
		
		if (GameSharedPref.IsFirst())
		{
			// A new player starts with 500 coins and one tower both bought and selected.
			GameSharedPref.SetCoin(500);
			GameSharedPref.SetTowerBuy(EncryptManager.decode("IB0WC1wgAA0ARwYQ"));
			GameSharedPref.SetTowerSelection(EncryptManager.decode("IB0WC1wgAA0ARwYQ"));
			Rooster.SoundManager.Instance.SoundOn();
			Rooster.SoundManager.Instance.MusicOn();
			SettingManager.Instance.SetGrid(1);
			SettingManager.Instance.SetVibrate(0);
			GameSharedPref.SetFirst();
		}
		
		DOTween.Init(true, true);
		Holoville.HOTween.HOTween.Init(true, true, true);
		TowerConfig.Instance.Init();
		GameContext.Instance.SetGameState(GameState.NORMAL);
		GameContext.Instance.SetEndGame(false);
		
		GoogleAnalyticManager.Instance.Init();
	
		// The badge update waits 0.1 s in a tween sequence instead of running here in Awake.
		DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() => { SingletonGame<UIMapManager>.Instance.UpdateAchievement(); });
		
		GameSharedPref.SaveTotalStar();
	}
	
	void Start()
	{
		SoundManager.Instance.PlayMusic(Constants.HOME_MUSIC);
		// With a maximum level of 3, items 0 to 2 show levels 1 to 3 as cleared and item 3 shows
		// level 4 as playable.
		for (int i = 0; i < GameSharedPref.GetMaxLevel(); i++)
		{
			levelItems[i].gameObject.SetActive(true);
			levelItems[i].currentLevel = i + 1;
			levelItems[i].SetStateLevelItem(LevelItemEnum.CLEAR, i + 1);
		}
		
		// levelItems needs more entries than the maximum level for this index to exist.
		levelItems[GameSharedPref.GetMaxLevel()].gameObject.SetActive(true);
		levelItems[GameSharedPref.GetMaxLevel()].currentLevel = GameSharedPref.GetMaxLevel() + 1;
		levelItems[GameSharedPref.GetMaxLevel()].SetStateLevelItem(LevelItemEnum.PLAY, GameSharedPref.GetMaxLevel() + 1);
		
		OpenIABEventManager[] managers = FindObjectsOfType<OpenIABEventManager>();
		if (managers.Length > 1)
		{
			// Only the second manager found is destroyed; the first is kept.
			Destroy(managers[1].gameObject);
		}
		
		if (GameSharedPref.GetMaxLevel() >= 10)
		{
			// From level 10 on, the grid is moved by the negated x of the playable item to bring
			// it into view.
			gridMap.transform.position = new Vector3(-levelItems[GameSharedPref.GetMaxLevel()].transform.position.x, gridMap.transform.position.y, 0);
		}
		
		Singleton<AdmobManager>.Instance.HideBanner();
		
		BPUtils.FindOrLoadResource<CrossAdsManager>(EncryptManager.decode("NwAOHV0sBR0lTwYUCQIG")); //Preload CrossAds
	}
	
	public void OnClickButtonSetting()
	{
		PopupSettings.Instance.Show();
	}
	
	public void OnClickExit()
	{
		PopupConfirm.Instance.Show(EncryptManager.decode("MQoIGg4qAAMN"), EncryptManager.decode("NQAETlcCFE4bWxoQTgIMGxVOSQwMC1c="), () => { Application.Quit(); });
	}
	
	public void OnClickFacebook()
	{
		SingletonGame<FBManager>.Instance.InviteFriend();
	}
	
	public void OnClickAchievement()
	{
		Application.LoadLevel(EncryptManager.decode("NREJB0sbBAMNQBwmDQIaFw=="));
	}
	
	public void OnClickTowerInfo()
	{
		Application.LoadLevel(EncryptManager.decode("IB0WC1wkDwgHfQsQAAI="));
	}
	
	public void UpdateAchievement()
	{
		// Counts achievements whose target is reached but which are not yet marked as passed, and
		// hides the badge when there are none.
		var number = SingletonGame<AchivementManager>.Instance.achieList.Count(d => d.currentNumber >= d.maxNumber && SingletonGame<AchivementManager>.Instance.IsPassed(d.title, d.id) == false);
		if (number == 0)
			noticeObj.SetActive(false);
		else
		{
			noticeObj.SetActive(true);
			txtNotification.text = number.ToString();
		}
	}
	
	public void OnClickLeaderBoard()
	{
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
		SingletonGame<GPSManager>.Instance.AuthenticateAndShowLeaderBoard();
	}
	
	void Update()
	{
		// Shows the same quit confirmation as the exit button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{	
			PopupConfirm.Instance.Show(EncryptManager.decode("MQoIGg4qAAMN"), EncryptManager.decode("NQAETlcCFE4bWxoQTgIMGxVOSQwMC1c="), () => { Application.Quit(); });
		}
	}
}
