/*
 * Shows an animated loading label, then switches scene after a fixed delay. A coroutine cycles the
 * label through four decoded texts every 0.2 seconds, while a tween sequence triggers the scene
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rooster;

public class LoadingManager : MonoBehaviour
{
	public UILabel txtLoading;
	private int index;

	private void Start()
	{
        StartCoroutine(LoadingStart());
		// StartGame runs after 2.5 s of game time.
		DG.Tweening.DOTween.Sequence().AppendInterval(2.5f).AppendCallback(StartGame);
	}

	private void StartGame()
	{
		Application.LoadLevel(EncryptManager.decode("Ix0TAko+AgsGSw=="));
	}

	private IEnumerator LoadingStart()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.2f);
			if (index == 0)
			{
                txtLoading.text = EncryptManager.decode("OB0ACkcDBg==");
			}
			else if (index == 1)
			{
                txtLoading.text = EncryptManager.decode("OB0ACkcDBkA=");
			}
			else if (index == 2)
			{
                txtLoading.text = EncryptManager.decode("OB0ACkcDBkBG");
			}
			else if (index == 3)
			{
                txtLoading.text = EncryptManager.decode("OB0ACkcDBkBGAA==");
			}

			index++;
			// The index runs 0 to 3 and wraps back to 0, so one full cycle takes 0.8 seconds.
			if (index >= 4)
			{
				index = 0;
			}
		}
	}
}
