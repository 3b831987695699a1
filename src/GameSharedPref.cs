/*
 * Stores the player's progress in Unity PlayerPrefs under keys produced by EncryptManager.decode.
 * It keeps a JSON tower record, a first-run flag, semicolon-joined lists of selected and bought
 * towers, a coin balance clamped at zero, the current mode and level, the highest unlocked level,
 * per-level stars and their total, a running score and a tutorial flag. ResetGame rebuilds the
 * starting state from these setters, so its call order matters. PassLevel and SetStar read the
 * stored current level, so SetCurrentLevel must run first. D is a logging helper: Log does
 * nothing, while LogW and LogE forward to Unity's warning and error logs.
 */
using System.Collections; using System.Collections.Generic;
using Rooster;
using System.Linq;

public static class D
{
    /// <summary>
    /// Empty body, so the D.Log calls in SetTowerSelection and SetTowerBuy print nothing.
    /// </summary>
    public static void Log(object message)
    {
    }

    public static void LogW(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    public static void LogE(object message)
    {
        UnityEngine.Debug.LogError(message);
    }
}

public class GameSharedPref
{
	public static void SaveTower(string tower)
	{
		UnityEngine.PlayerPrefs.SetString(EncryptManager.decode("AB0WC1wyEQEfSxo="), tower);
	}

	public static TowerData GetTowerData()
	{
		// Reads the string written by SaveTower and parses it with JsonFx through LevelLoader.
		return LevelLoader.ParserDataFromJsonString<TowerData>(
			UnityEngine.PlayerPrefs.GetString (EncryptManager.decode ("AB0WC1wyEQEfSxo=")));
	}

#region Share tower pref selection
	
	public static bool IsFirst()
	{
		// GetInt returns 0 for a missing key, so this stays true until SetFirst stores 1.
		return (UnityEngine.PlayerPrefs.GetInt (EncryptManager.decode ("EhsTHVo=")) == 0);
	}

	public static void SetFirst()
	{
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("EhsTHVo="), 1);
	}

	/// <summary>
	/// Appends the tower only if it is not already listed; e.g. stored "A", adding "B" gives "A;B",
	/// and adding "A" again leaves it unchanged.
	/// </summary>
	public static void SetTowerSelection(string tower)
	{
		string	list = UnityEngine.PlayerPrefs.GetString (EncryptManager.decode ("AB0WC1wyEgsESwsBBwga"));
        if (string.IsNullOrEmpty(list))
        {
            // On an empty list the tower becomes the whole string, so no leading separator is
            // written.
            list += tower;
			UnityEngine.PlayerPrefs.SetString (EncryptManager.decode ("AB0WC1wyEgsESwsBBwga"), list);
            return;
        }
        // Contains compares whole entries, so "A" does not match a stored "AB".
        List< string >	tslist = list.Split(';').ToList();
        
		if(!tslist.Contains(tower))
		{
			list = list + ";" + tower;
			UnityEngine.PlayerPrefs.SetString (EncryptManager.decode ("AB0WC1wyEgsESwsBBwga"), list);
			}

		D.Log(UnityEngine.PlayerPrefs.GetString(EncryptManager.decode("AB0WC1wyEgsESwsBBwga")));
	}

	public static void RemoveTowerSelection(string tower)
	{
		string	list = UnityEngine.PlayerPrefs.GetString (EncryptManager.decode ("AB0WC1wyEgsESwsBBwga"));
		if(string.IsNullOrEmpty(list))
			return;

		List< string >	tslist = list.Split(';').ToList();
		// List.Remove drops only the first match; "A;B;C" minus "B" is rejoined as "A;C", and an
		// absent name rewrites the same string.
		tslist.Remove(tower);
		
		UnityEngine.PlayerPrefs.SetString (EncryptManager.decode ("AB0WC1wyEgsESwsBBwga"), string.Join(";", tslist.ToArray()));
	}

	public static List<string> GetTowerSelectionList()
	{
		
		// Split on an empty stored string yields one empty entry, so an unset list comes back with
		// a count of 1, not 0.
		return UnityEngine.PlayerPrefs.GetString (EncryptManager.decode ("AB0WC1wyEgsESwsBBwga")).Split(';').ToList();
	}

	public static void SetCoin(int coin)
	{
		// Adds the argument to the balance instead of replacing it; a negative value spends coins.
		int currCoin = UnityEngine.PlayerPrefs.GetInt (EncryptManager.decode ("Fx0IAA=="));
		currCoin += coin;

		// Clamps at zero: a balance of 100 with coin -150 gives -50, which is stored as 0.
		if(currCoin <= 0)
			currCoin = 0;
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("Fx0IAA=="), currCoin);
		
	}

	public static int GetCoin()
	{
		return UnityEngine.PlayerPrefs.GetInt (EncryptManager.decode ("Fx0IAA=="));
	}

	#endregion

	#region save mode

	public static void SetCurrentMode(int mode)
	{
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("GR0FCw=="), mode);
	}

	public static int GetCurrentMode()
	{	//default zero
		return UnityEngine.PlayerPrefs.GetInt(EncryptManager.decode ("GR0FCw=="));
	}

	#endregion

	#region save  level

	public static void SetCurrentLevel(int level)
	{
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("FwcTHEsDFTEESx4QAg=="), level);
	}

	public static int GetCurrentLevel()
	{	//default zero
		return UnityEngine.PlayerPrefs.GetInt(EncryptManager.decode ("FwcTHEsDFTEESx4QAg=="));
	}
    #endregion

	#region save max level
	public static void SetMaxLevel()
	{
		// Takes no argument and raises the stored value by exactly one on each call.
		int level = UnityEngine.PlayerPrefs.GetInt (EncryptManager.decode ("GRMZMUIIFwsE"),0);
		level ++;
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("GRMZMUIIFwsE"), level);
	}

	public static int GetMaxLevel()
	{	//default zero
		return UnityEngine.PlayerPrefs.GetInt(EncryptManager.decode ("GRMZMUIIFwsE"));
	}
	#endregion
	
	#region save tower buy

	public static void SetTowerBuy(string towerName)
	{
		// Same append-if-absent rule as SetTowerSelection, but under the bought-towers key.
		string	list = UnityEngine.PlayerPrefs.GetString (EncryptManager.decode ("AB0WC1wyAxsR"));
        if (string.IsNullOrEmpty(list))
        {
            list += towerName;
			UnityEngine.PlayerPrefs.SetString (EncryptManager.decode ("AB0WC1wyAxsR"), list);
            return;
        }
        List< string >	tslist = list.Split(';').ToList();
        
		if(!tslist.Contains(towerName))
		{
			list = list + ";" + towerName;
			UnityEngine.PlayerPrefs.SetString (EncryptManager.decode ("AB0WC1wyAxsR"), list);
			}

		D.Log(UnityEngine.PlayerPrefs.GetString(EncryptManager.decode("AB0WC1wyAxsR")));
	}
	
	public static List<string> GetTowerBuyList()
	{
		
		return UnityEngine.PlayerPrefs.GetString (EncryptManager.decode ("AB0WC1wyAxsR")).Split(';').ToList();
	}

	/// <summary>
	/// mua thap xxx chua, neu mua roi ko cho mua l
	/// </summary>
	/// <returns><c>true</c>, if tower was bought, <c>false</c> otherwise.</returns>
	/// <param name="towerName">Tower name.</param>
	public static bool IsTowerBuy(string towerName)
	{
		// SingleOrDefault throws if two entries equal the name; SetTowerBuy's duplicate check
		// keeps at most one. A name not in the list yields null, so the result is false.
		return (GetTowerBuyList().SingleOrDefault(d => d == towerName) != null);
	}


#endregion
	/// <summary>
	/// reset game
	/// </summary>
	public static void ResetGame()
	{
		ResetGame (true);
	}

	public static void ResetGame(bool isReload)
	{	// van la tks nhu luc dau
		// Coins are zeroed before SetCoin(500) because SetCoin adds to the current balance, so the
		// result is exactly 500.
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("GRMZMUIIFwsE"), 0);
		UnityEngine.PlayerPrefs.SetString (EncryptManager.decode ("AB0WC1wyAxsR"), string.Empty);
		UnityEngine.PlayerPrefs.SetString (EncryptManager.decode ("AB0WC1wyEgsESwsBBwga"), string.Empty);
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("Fx0IAA=="), 0);
		SetCoin (500);
		//save default tower
		SetTowerBuy (EncryptManager.decode ("IB0WC1wgAA0ARwYQ"));
		// Both lists were emptied above, so the default tower takes the empty-list branch and
		// becomes the only entry in each.
		SetTowerSelection (EncryptManager.decode ("IB0WC1wgAA0ARwYQ"));
		ResetStar();
		SingletonGame<AchivementManager>.Instance.ResetAchievement ();
			// ResetGame() passes true; false resets the prefs but keeps the current scene loaded.
			if(isReload)
				UnityEngine.Application.LoadLevel(Constants.WORLD_SCENE);
	}
	/// <summary>
	/// qua man thi set max lovel, neu max laf 40 th ko set nua
	/// </summary>
	public static void PassLevel ()
	{
		// Unlocks a level only when the current level is one past the stored max and the max is
		// below 40; with max 3, finishing level 4 raises it to 4, while replaying level 2 leaves
		// it at 3.
		if(GetCurrentLevel() == (GetMaxLevel() + 1) && GetMaxLevel() < 40)
			SetMaxLevel();
	}

	public static bool IsTutorial()
	{
		return (UnityEngine.PlayerPrefs.GetInt (EncryptManager.decode ("AAcVAVwEAAI=")) == 0);
	}

	public static void SetTutorial()
	{
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("AAcVAVwEAAI="), 1);
	}

	public static void SetStar(int star)
	{
		// Keeps the best result: stored 2 and star 3 stores 3; stored 2 and star 1 keeps 2.
		int	currStar = GetStar (GetCurrentLevel ()) >= star ? GetStar (GetCurrentLevel ()) : star;
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("GBcXC0I=") + GetCurrentLevel () + EncryptManager.decode ("KwEVD1w="), currStar);
	}

	public static int GetStar(int level)
	{
		// The key is a prefix, the level number and a suffix, matching the keys written by SetStar
		// and deleted by ResetStar; an unscored level reads 0.
		return UnityEngine.PlayerPrefs.GetInt (EncryptManager.decode ("GBcXC0I=") + level + EncryptManager.decode ("KwEVD1w="), 0);
	}

	public static void ResetStar()
	{
		// Clears levels 0 to 40, so none of the levels 1 to 40 that SaveTotalStar sums keeps its stars.
		for(int i = 0; i <= 40; i++)
		{
			UnityEngine.PlayerPrefs.DeleteKey( EncryptManager.decode ("GBcXC0I=") + i + EncryptManager.decode ("KwEVD1w="));
		}
	}

	public static void SaveScore(float score)
	{
		// Accumulates instead of replacing, so each call adds to the stored float total.
		float	currScore = UnityEngine.PlayerPrefs.GetFloat (EncryptManager.decode ("AB0VD0IyEg0HXA0=")) + score;
		UnityEngine.PlayerPrefs.SetFloat (EncryptManager.decode ("AB0VD0IyEg0HXA0="), currScore);
	}

	public static float GetTotalScore()
	{
		return UnityEngine.PlayerPrefs.GetFloat (EncryptManager.decode ("AB0VD0IyEg0HXA0="));
	}

	public static void SaveTotalStar()
	{
		int star = 0;
		// Sums levels 1 to 40 and ignores a level-0 key; the total is overwritten, not added to.
		for(int i = 1; i <= 40; i++)
		{	//tong cac sao cua tung man
			star += GetStar(i);
		}

		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("AB0VD0IyEhoJXA=="), star);
		
		// Reports to GPSManager only when at least one star is stored.
		if(star > 0){
			SingletonGame<GPSManager>.Instance.PutStar();
		}
	}

	public static int GetTotalStar()
	{
		return UnityEngine.PlayerPrefs.GetInt (EncryptManager.decode ("AB0VD0IyEhoJXA=="));
	}

	/// <summary>
	/// donate or hack
	/// </summary>
	public static void SetHacked()
	{
		UnityEngine.PlayerPrefs.SetInt (EncryptManager.decode ("HBMCBUsJ"), 1);
	}

	public static bool IsHacked(int coin)
	{
		// Reads the coin balance, not the key written by SetHacked; coin 100 with a balance of 150
		// is true, a balance of 100 is false, and coin 0 is always false.
		return (coin > 0 && GetCoin() > coin);
	}
}
