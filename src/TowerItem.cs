/*
 * Drives a drag-and-drop tower button. Pressing spawns a pooled tower if the game's money covers
 * the cost. Dragging moves the tower under the pointer and snaps it to any build spot within 0.52
 * units. Releasing either places it on a free spot and charges the cost, or returns it to the
 * pool. The spawned transform, drag offset and snapped spot live in fields between the three mouse
 * events, and a null towerTransform means no drag is active. Deactived and Actived swap the button
 * sprite between a grey frame and the normal one.
 */
using UnityEngine;

public class TowerItem : MonoBehaviour
{
	public	TowerAI			tower;
	
	
	Vector3			offset;
	bool			merge = false;
	MapPosition		mapPosition;
	Camera			cameraMain;
	Vector3			posDistance;
	Vector3			posItem;

	Transform		towerTransform;
	tk2dCamera		cmr;

	tk2dTextMesh	txtCost;

	tk2dSprite 		towerSprite;
	void Awake ()
	{
		cmr = GameManager.Instance.cameraGame;

		cameraMain = cmr.GetComponent<Camera>();

		// The price is taken from the TowerConfig entry that matches towerAnim, replacing the
		// prefab's own cost value.
		tower.cost = TowerConfig.Instance.GetTowerPref (tower.towerAnim).cost;
		txtCost = transform.FindChild (EncryptManager.decode ("IAoVLUEeFQ==")).GetComponent<tk2dTextMesh> ();
		towerSprite = GetComponent<tk2dSprite>();
		txtCost.text = tower.cost + "$";
		
	}

	void OnMouseDown ()
	{
		//kiểm tra build
		if(!IsEnoughCost())
			return;
		// show grid
		SettingManager.Instance.ShowGrid ();

		//spawn tower
		towerTransform = PathologicalGames.PoolManager.Pools [EncryptManager.decode ("JB0OAl0=")].Spawn (tower.transform, transform.position * (cmr.CameraSettings.orthographicSize / 3.2f), Quaternion.identity);


		// Keeps the grab point relative to the pointer, so the tower does not jump to the cursor
		// when the drag starts.
		offset = towerTransform.position - cameraMain.ScreenToWorldPoint(Input.mousePosition);
		
		CircleTool.Instance.SetParent (towerTransform);
		Utils.SortSpriteTk2d (	towerTransform.GetComponent<tk2dSprite>(),20);
		UIMainGameManager.Instance.HidePanelTower ();
		// Stays true for the whole drag and is cleared in OnMouseUp.
		UIMainGameManager.IsTouch = true;
		TowerSound.Instance.PlayTowerSelect ();
		towerTransform.GetComponent<TowerAI> ().ChangeInterface ();
	}
	
	private Vector3 offsetVector3;
	void OnMouseDrag ()
	{
		// Nothing was spawned when OnMouseDown returned early for lack of money.
		if(towerTransform == null)
			return;
		// The extra 0.4 on y keeps the tower drawn slightly above the pointer.
		offsetVector3.x = offset.x; offsetVector3.y = offset.y + 0.4f; offsetVector3.z = 0f;

		Vector3	curPosition = cameraMain.ScreenToWorldPoint(Input.mousePosition) + offsetVector3;

		curPosition.z = 0f;
		towerTransform.position = curPosition;

		// Stops at the first spot within range; if none is in range, merge ends false, and an
		// empty spot list leaves merge unchanged.
		foreach(MapPosition item in MapUtils.GetAllSelectAreas()) {

			// Only x and y are copied; posDistance.z is never set and stays 0, so the distance is
			// measured in 2D.
			posDistance.x = towerTransform.position.x;
			posDistance.y = towerTransform.position.y;

			posItem.x = item.position.x;
			posItem.y = item.position.y;
			posItem.z = 0f;

			float _distance = Vector3.Distance(posDistance, posItem);

			if( _distance <= 0.52f )
			{
				towerTransform.position = item.position;
				merge = true;
				mapPosition = item;
				// An occupied spot still snaps the tower but shows the rejecting colour, and a
				// drop there despawns it.
				if(mapPosition.isPut)
					CircleTool.Instance.ColorNotMerge();
				else{
					CircleTool.Instance.ColorMerge();
				}
				break;
			}else {
				CircleTool.Instance.ColorNotMerge();
				merge = false;
			}
		}

	}
	
	void OnMouseUp ()
	{
		//kiểm tra build
		if(!IsEnoughCost() || towerTransform == null)
			return;
		//hide grid
		SettingManager.Instance.HideGrid ();

		// The tower is placed only if it snapped to a spot and that spot is still free.
		if(merge && !mapPosition.isPut)
		{
			mapPosition.isPut = true;
			Tower tower = towerTransform.GetComponent<Tower> ();
			tower.PutToMap();								// put to map
			tower.mapPosition =  mapPosition;				// map position can be build
			// A spot with zIndex 13 gets sort order -12, so higher spots sort lower.
			Utils.SortSpriteTk2d(towerTransform.GetComponent<tk2dSprite>(), 1 - mapPosition.zIndex);

			// The cost is passed as a negative amount to deduct it.
			GameManager.Instance.UpdateCostGame ((int)(-tower.cost));
			TowerSound.Instance.PlayPutTowerToMap ();
			if(GameSharedPref.GetCurrentLevel() == 1)
				Rooster.SingletonGame<HandTutorial>.Instance.Hide();
		}else
		{
			// despawn item
			Rooster.PoolUtils.Despawn(towerTransform);
		}
	
		CircleTool.Instance.RemoveParent ();
		//show panel lai thap

		UIMainGameManager.Instance.ShowPanelTower ();

		UIMainGameManager.IsTouch = false;
		// Clearing the field ends the drag, so later drag events return at once.
		towerTransform = null;
		
	}

	public bool IsEnoughCost()
	{
		// Equal money is enough: costGame 100 with cost 100 returns true.
		return (GameManager.Instance.costGame >= tower.cost);
	}

	/// <summary>
	/// khi mat nhieu tien, tower se chuyen qua mau xam
	/// </summary>
	public void Deactived()
	{	//chuyen sang  màu xám
		towerSprite.SetSprite (tower.towerAnim + EncryptManager.decode("KxYIHU8PDQsM"));
	}

	/// <summary>
	/// khi co du tien
	/// </summary>
	public void Actived()
	{
		towerSprite.SetSprite (tower.towerAnim);
	}
}
