/*
 * Builds the tower info screen. On Start it adds one TowerInfoItem row per configured tower in
 * ascending buy cost, lays out the grid, plays the same sound at 0.05 and 0.55 seconds and shows a
 * banner ad. The exit button and the Escape key both load the same scene.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;
using Rooster;
using System.Linq;
using DG.Tweening;
public class TowerInfoScene : SingletonGame<TowerInfoScene>
{
	
	public GameObject	towerInfoPref;

	public UIGrid		gridMain;

	void Start()
	{
		// OrderBy is a stable sort, so towers with equal buyCost keep their config order.
		List<TowerAI> list = TowerConfig.Instance.towerList.OrderBy(d => d.buyCost).ToList();
        for (int i = 0; i < list.Count; i++)
		{
			TowerAI item = list[i];
			GameObject	go = NGUITools.AddChild(gridMain.gameObject, towerInfoPref.gameObject);
			TowerInfoItem script = go.GetComponent<TowerInfoItem>();
			script.SetTowerInfo(item);
			
		}

		// Called once after all rows are added, so the grid positions the full set in one pass.
		gridMain.Reposition();

        DOTween.Sequence().
		AppendInterval(0.05f).AppendCallback(() => {
			SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEG"));
        });

		DOTween.Sequence().
		AppendInterval(0.55f).AppendCallback(() => {
			SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEG"));
        });
		Singleton<AdmobManager>.Instance.ShowBanner();
	}

	
    public void OnClickExit()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        Application.LoadLevel(EncryptManager.decode("Ix0TAko+AgsGSw=="));

    }

	void Update()
	{
		// quit
	     if (Input.GetKeyDown(KeyCode.Escape)) 
			Application.LoadLevel(EncryptManager.decode("Ix0TAko+AgsGSw=="));
	}
}
