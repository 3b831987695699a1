/*
 * Keeps a charge meter that fills as UpdateAtomic is fed points and, once full, arms the button so
 * a press flies a plane along a path and clears the field. State is shared by three flags:
 * maxPower lets a click through, isExplode stops charging while the plane is in flight, and
 * numberBomb raises the charge needed after each use. At the path's second waypoint every object
 * tagged as an enemy takes a huge direct hit and the explosion areas play in turn. When the path
 * completes, everything is hidden and reset for the next charge.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Path;
using DG.Tweening;
using System.Collections.Generic;
using Rooster;

public class AtomicBomb : MonoBehaviour 
{
	private static AtomicBomb instance;
	
	public static AtomicBomb Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (AtomicBomb) FindObjectOfType(typeof(AtomicBomb));
			}
			return instance;
		}
	}
	
	public tk2dClippedSprite atomicBar;
	public HOPath airAtomic;
	public tk2dClippedSprite powerSprite;
	public GameObject txtFire;
	
	private tk2dButton button;
	private Rect rect;
	private int totalPower;
	private bool maxPower;
	private Vector3 currentPos;
	private bool isExplode; // the bomb is being dropped
	private int numberBomb;
	
	public List<tk2dSpriteAnimator> atomicAreas;
	
	void Awake()
	{
		// The clip rect starts at x = 1 with width 1, so the bar shows nothing; lowering x toward
		// 0 reveals more of it.
		rect = new Rect(1,0, 1,1);
		button = GetComponent<tk2dButton>();
		button.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(OnClickAtomic);
		atomicBar.ClipRect = rect;
		
		// Saved so the path's OnComplete can put the plane back at its start.
		currentPos = airAtomic.transform.position;
		airAtomic.gameObject.SetActive(false);
	}
	
	void OnClickAtomic(tk2dButton source)
	{
		if (maxPower == false)
			return;
		
		ShowAtomic (); // show bommb graphic
		// Blocks UpdateAtomic until the path's OnComplete clears it.
		isExplode = true;
		SingletonGame<AchivementManager>.Instance.AddObject(AchivementManager.AirStrike);
		numberBomb++;
	}
	
	public void UpdateAtomic(int cost)
	{
		if (maxPower || isExplode)
			return;
		
		totalPower += cost;
		
		// The amount needed grows by 380 per bomb already used: with numberBomb = 1 it is 760, so
		// a total of 380 gives 0.5 and rect.x = 0.5.
		float percentPower = totalPower/(380f * (numberBomb + 1));
		
		rect.x = 1 - percentPower;
		
		// Clamps when the last cost overshoots the amount needed.
		if (rect.x <= 0)
		{
			rect.x = 0;
			
			powerSprite.SetSprite(EncryptManager.decode("Fh0MDHFc"));
			txtFire.SetActive(true);
			
			maxPower = true;
			// The shake loops forever until ShowAtomic kills the tweens on this transform.
			button.transform.DOShakeScale(1f, 0.2f, 1, 180.0f).SetLoops(-1).SetEase(Ease.Linear);
		}
		
		atomicBar.ClipRect = rect;
	}
	
	private IEnumerator BombExplosion(tk2dSpriteAnimator anim, float time)
	{
		yield return new WaitForSeconds(time);
		// Each explosion gets a random scale between 1.1 and 2.2.
		anim.transform.localScale = Vector3.one * 2.2f * Random.Range(0.5f,1.0f);
			
		anim.gameObject.SetActive(true);
		anim.StopAndResetFrame();
		anim.Play();
		TowerSound.Instance.PlayExplosionAtomBomb();
		SettingManager.Instance.Vibrate();
	}
	
	public void ShowAtomic()
	{
		DOTween.Kill(transform);
		transform.DOScale(1, 0.2f);
		powerSprite.SetSprite(EncryptManager.decode("Fh0MDHFf"));
		txtFire.SetActive(false);
		
		airAtomic.gameObject.SetActive(true);
		maxPower = false;
		
		// Empties the meter; charging starts again from zero once isExplode is cleared.
		rect.x = 1;
		atomicBar.ClipRect = rect;
		totalPower = 0;
		
		// The plane runs the path in 6 seconds, and the callback acts only on reaching waypoint
		// index 1.
		airAtomic.transform.DOPath(airAtomic.Points, 6f, PathType.Linear, PathMode.TopDown2D).SetLookAt(0.01f).OnWaypointChange( (int way) => {
			
			if (way == 1)
			{
				var enemies = GameObject.FindGameObjectsWithTag(Tags.ENEMY);
				foreach (var item in enemies) {
					Enemy enemy = item.GetComponent<Enemy>();
					enemy.UpdateHPDirect(100000f);
				}
				
				for (int i = 0; i < atomicAreas.Count; i++)
				{
					// Staggers the explosions by 0.1 s each, so area 3 starts 0.3 s after area 0.
					StartCoroutine(BombExplosion(atomicAreas[i], i*0.1f));
				}
			}
		}).OnComplete( () => {
			for (int i = 0; i < atomicAreas.Count; i++)
			{
				atomicAreas[i].gameObject.SetActive(false);
			}
			airAtomic.transform.position = currentPos;
			airAtomic.gameObject.SetActive(false);
			isExplode = false;
		});
	}
}
