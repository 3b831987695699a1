/*
 * Runs the settings popup. Show greys out and disables Reset Progress during the main game, plays
 * the open tweens, and syncs the music and sound toggles, grid choice sprites and vibrate sprite
 * with SoundManager and SettingManager. Click handlers flip those settings, animate the toggles
 * and play a click sound, while reset goes through PopupConfirm first. Closing takes one of two
 * paths: while SettingControlManager is showing, the popup fades and its group appears when the
 * slide tween ends; otherwise Hide runs. The tweenPosDel field holds the latest finish callback so
 * that Show can detach it.
 */
using UnityEngine;
using System.Collections.Generic;
using Rooster;
using Spine.Unity;

public class PopupSettings : MonoBehaviour
{
    #region Singleton: PopupSettings
    static PopupSettings instance;
    public static PopupSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (PopupSettings)FindObjectOfType(typeof(PopupSettings));
            }
            return instance;
        }
    }
    #endregion
    public Transform cangatMusic;
    public Transform cangatSound;
    public List<UISprite> gridList;
    public List<UILabel> textGridList;

    public UISprite buttonVibrate;
    public UISprite buttonResetProgress;

    Vector3 musicPosOn;
    Vector3 musicPosOff;
    Vector3 soundPosOn;
    Vector3 soundPosOff;

    public TweenAlpha tweenAlpha;
    public TweenPosition tweenPosition;
    public TweenPosition musicPosition;
    public TweenPosition soundPosition;

    EventDelegate tweenPosDel;

    void Awake()
    {
    }

    void OnEnable()
    {
        // The on and off positions are set on each enable, and music and sound share the same
        // values: x -27.69 for on and x 26.8 for off.
        musicPosOn = new Vector3(-27.69f, -3.41f, 0);
        musicPosOff = new Vector3(26.8f, -3.41f, 0);
        soundPosOn = new Vector3(-27.69f, -3.41f, 0);
        soundPosOff = new Vector3(26.8f, -3.41f, 0);
    }

    /// <summary>
    /// Sets the toggle handles directly rather than through the tweens, so they match the current
    /// state the moment the popup opens.
    /// </summary>
    void ChangeStatusMusicAndSound()
    {
        if (SoundManager.Instance.IsMusicOn)
        {
            cangatMusic.transform.localPosition = musicPosOn;
        }
        else
        {
            cangatMusic.transform.localPosition = musicPosOff;
        }

        if (SoundManager.Instance.IsSoundOn)
        {
            cangatSound.transform.localPosition = soundPosOn;
        }
        else
        {
            cangatSound.transform.localPosition = soundPosOff;
        }
    }

    void ChangeStatusGrid()
    {
        // Every grid sprite is reset first, then at most one is marked. The checks run in the
        // order hide, drag, always, so if several flags are true only the first gets the mark, and
        // if none are true nothing is marked.
        for (int i = 0; i < gridList.Count; i++)
        {
            gridList[i].spriteName = EncryptManager.decode("EwAICnECBwg=");
        }

        if (SettingManager.Instance.IsHide)
        {
            gridList[0].spriteName = EncryptManager.decode("EwAICnECDw==");
        }
        else if (SettingManager.Instance.IsOnDrag)
        {
            gridList[1].spriteName = EncryptManager.decode("EwAICnECDw==");
        }
        else if (SettingManager.Instance.IsAlways)
        {
            gridList[2].spriteName = EncryptManager.decode("EwAICnECDw==");
        }
    }

	void ChangeStatusVibrate()
	{
		if (SettingManager.Instance.VibrateOn())
		{			
			buttonVibrate.spriteName = EncryptManager.decode("AhsDHE8ZBDEHQA==");
		}
		else
		{
			buttonVibrate.spriteName = EncryptManager.decode("AhsDHE8ZBDEHSA4=");
		}
	}

    public void OnClickMusic()
    {
        // The tween direction follows the state before the change: it plays forward when turning
        // music off and in reverse when turning it on.
        if (SoundManager.Instance.IsMusicOn)
        {
            musicPosition.PlayForward();
            SoundManager.Instance.MusicOff();
        }
        else
        {
            musicPosition.PlayReverse();
            SoundManager.Instance.MusicOn();

            // When music comes back on, a TowerSound in the scene plays its own music; otherwise
            // the home music track plays.
            TowerSound towerSound = FindObjectOfType<TowerSound>();
            if (towerSound != null)
            {
                TowerSound.Instance.PlayMusic();
            }
            else
            {
                SoundManager.Instance.PlayMusic(Constants.HOME_MUSIC);
            }
        }
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
    }

    public void OnClickSound()
    {
		SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
		if (SoundManager.Instance.IsSoundOn)
        {
            soundPosition.PlayForward();
            SoundManager.Instance.SoundOff();
        }
        else
        {
            soundPosition.PlayReverse();
            SoundManager.Instance.SoundOn();
        }
    }

    /// <summary>
    /// type is both the list index and the value passed to SetGrid. The three click handlers use 0
    /// for hide, 1 for drag and 2 for always, and an index outside gridList throws.
    /// </summary>
    void SettingGrid(int type)
    {
        for (int i = 0; i < gridList.Count; i++)
        {
            gridList[i].spriteName = EncryptManager.decode("EwAICnECBwg=");
        }
        gridList[type].spriteName = EncryptManager.decode("EwAICnECDw==");
        SettingManager.Instance.SetGrid(type);
        Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
    }
    public void OnClickHide()
    {
        SettingGrid(0);
    }

    public void OnClickDrag()
    {
        SettingGrid(1);
    }

    public void OnClickAlway()
    {
        SettingGrid(2);
    }

    public void OnClickResetProgress()
    {
        // Reset is blocked in the main game, matching the button that Show disables there.
        if (GameContext.Instance.IsMainGame)
        {
            return;
        }
        // The save is reset only from the Yes callback; pressing No just closes the confirm
        // dialog.
        PopupConfirm.Instance.Show(EncryptManager.decode("Nx0PCEcfDA=="), Language.RESET_GAME, () =>
       {
           GameSharedPref.ResetGame();
           Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
       });

    }

	public void OnClickVibrate()
	{
		// Turning vibration on stores 1 and calls Vibrate once right away; turning it off stores 0
		// without vibrating.
		if (SettingManager.Instance.VibrateOn())
		{
			buttonVibrate.spriteName = EncryptManager.decode("AhsDHE8ZBDEHSA4=");
            SettingManager.Instance.SetVibrate(0);
		}
		else
		{
			buttonVibrate.spriteName = EncryptManager.decode("AhsDHE8ZBDEHQA==");
			SettingManager.Instance.SetVibrate(1);
			
			SettingManager.Instance.Vibrate();
		}		
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
	}

    public void OnClickExit()
    {
        if (SettingControlManager.IsShow)
        {
            tweenAlpha.PlayReverse();
            tweenPosition.PlayReverse();
            SettingControlManager.Instance.ShowFade();
            // The delegate is kept in tweenPosDel so Show can detach it before the next opening;
            // each close stores a new one.
            tweenPosDel = new EventDelegate(OnFinishShowGroup);
            tweenPosition.onFinished.Add(tweenPosDel);
            return;
        }
        // In the main game the root gets HideRoot now, and then HideRootNotTween through OnFinish
        // when the slide tween ends.
        Hide();
        if (GameContext.Instance.IsMainGame)
        {
            UIMainGameManager.Instance.HideRoot();
        }
		Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
    }

    void OnFinishShowGroup()
    {
        SettingControlManager.Instance.ShowGroup();
    }

    public void Show()
    {
        if (GameContext.Instance.IsMainGame)
        {
            // A value of 124/255 in each channel gives a grey tint, and the button and its scale
            // effect are disabled along with it.
            buttonResetProgress.color = new Color(124f / 255f, 124f / 255f, 124f / 255f);
            buttonResetProgress.transform.parent.GetComponent<UIButton>().enabled = false;
            buttonResetProgress.transform.parent.GetComponent<UIButtonScale>().enabled = false;
        }
        else
        {
            buttonResetProgress.color = new Color(1f, 1f, 1f);
            buttonResetProgress.transform.parent.GetComponent<UIButton>().enabled = true;
            buttonResetProgress.transform.parent.GetComponent<UIButtonScale>().enabled = true;
        }
        // Removing the delegate left by the last close stops its callback from running when this
        // opening tween finishes.
        tweenPosition.onFinished.Remove(tweenPosDel);
        tweenAlpha.PlayForward();
        tweenPosition.PlayForward();
        ChangeStatusMusicAndSound();
        ChangeStatusGrid();
		ChangeStatusVibrate();
    }

    public void Hide()
    {
        tweenAlpha.PlayReverse();
        tweenPosition.PlayReverse();
        tweenPosDel = new EventDelegate(OnFinish);
        tweenPosition.onFinished.Add(tweenPosDel);
    }

    void OnFinish()
    {
        if (GameContext.Instance.IsMainGame)
        {
            UIMainGameManager.Instance.HideRootNotTween();
        }
    }
}
