/*
 * Finds the tagged build-spot objects once and caches them as MapPosition entries, with id set to
 * the find order and zIndex set to the rounded value of y times ten. ResetMap empties the cache,
 * so the next call searches the scene again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapUtils : MonoBehaviour {


	static	List<MapPosition> 	selectAreaList = new List<MapPosition>();

	public static List<MapPosition> GetAllSelectAreas()
	{
		// A non-empty cache is returned unchanged; if no object has the tag, the list stays empty
		// and every call searches again.
		if(selectAreaList.Count > 0)
			return selectAreaList;
		
		var res = GameObject.FindGameObjectsWithTag(EncryptManager.decode("JxcNC00ZIBwNTw=="));
				
		for(int i = 0; i < res.Length; i++)
		{
			// zIndex example: a spot at y 1.26 gives 12.6, rounded to 13.
			MapPosition mapPosition = new MapPosition(i, res[i].transform.position, Mathf.RoundToInt(res[i].transform.position.y *10));
			selectAreaList.Add(mapPosition);
		}

		return selectAreaList;
	}

	/// <summary>
	/// reset toan bo map
	/// </summary>
	public static void ResetMap()
	{
		selectAreaList.Clear();
	}
}

public class MapPosition
{
	public	int			id;
	public	Vector3		position;
	/// <summary>
	/// Set by TowerItem when a tower is placed here; an occupied spot rejects later drops.
	/// </summary>
	public	bool		isPut;
	public 	int			zIndex;
	

	public MapPosition(int id, Vector3 position, int zIndex)
	{
		this.id = id;
		this.position = position;
		this.zIndex = zIndex;
	}
}
