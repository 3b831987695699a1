/*
 * Holds scene-wide game flags: the current state (menu or main), end and pause flags, and the
 * cross-ads settings. Callers set the state through SetGameState and read it through IsMenuGame
 * and IsMainGame. The ad checks create a default config on first use when none has been assigned.
 */
using UnityEngine;

public class GameContext : MonoBehaviour
{
    public const int MENU_GAME = 0;
    public const int MAIN_GAME = 1;

    private static GameContext instance;
	/// <summary>
	/// This is a public field, so it may also be set directly, bypassing SetGameState.
	/// </summary>
	public int gameState ;

	public static GameContext Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<GameContext>();
			}
			return instance;
		}
	}

    public bool isEndGame
    {
        get; set;
    }

    public bool isPauseGame
    {
        get; set;
    }

    // cross ads config 
    public CrossAdsConfig crossAdConfig
    {
        get; set;
    }

    public bool HasShowUpgradeVersion
    {
        get; set;
    }

    public bool HasShowGameAdInter
    {
        get; set;
    }

    /// <summary>
    /// With no config assigned, a fresh CrossAdsConfig is stored, so the answer is that type's
    /// default and later calls reuse the same object.
    /// </summary>
    public bool IsGooglePlus()
    {
        if(crossAdConfig == null)
        {
            crossAdConfig = new CrossAdsConfig();
            return crossAdConfig.googlePlus;
        }
        return crossAdConfig.googlePlus;
    }

    public bool IsAdmobInRestartGame()
    {
        if (crossAdConfig == null)
        {
            crossAdConfig = new CrossAdsConfig();
            return crossAdConfig.admobInRestartGame;
        }
        return crossAdConfig.admobInRestartGame;
    }

    #region GAME CONTROLLER
    public void SetGameState(int state)
    {
        gameState = state;
    }

	public void SetEndGame(bool endGame)
	{
		isEndGame = endGame;
	}

	public bool IsMenuGame
	{
		get {
			return gameState == MENU_GAME;
		}
	}

	public bool IsMainGame
	{
		get {
			return gameState == MAIN_GAME;
		}
	}
	#endregion
}
