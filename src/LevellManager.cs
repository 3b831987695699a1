/*
 * Loads the current level's data and answers questions about it for the session. Awake reads the
 * saved level number and difficulty mode, parses the matching text file into levelData, and shows
 * or removes the hand tutorial. Start loads the map prefab under the main game parent, and
 * StartGame hands the waves to MapManager. levelData.mode chooses between wave play and timer
 * play.
 */
using Rooster;
using UnityEngine;

public class LevellManager : MonoBehaviour
{
    private static LevellManager instance;

    public static LevellManager Instance
    {
        get
        {
            // A missing instance is created on a new GameObject rather than looked up in the
            // scene.
            if(instance == null)
            {
                GameObject manager = new GameObject(EncryptManager.decode("Lz4EGEsBLA8GTw8QHDo="));
                manager.AddComponent<LevellManager>();
                instance = manager.GetComponent<LevellManager>();
            }
            return instance;
        }
    }

    public LevelData levelData { get; set; }

    private void Awake()
    {
        var levelInt = GameSharedPref.GetCurrentLevel();
        GameSharedPref.SetCurrentLevel(levelInt);

        if (GameSharedPref.GetCurrentMode() == 1)
        {
            // The difficulty mode picks the file suffix: for level 4, mode 1 adds none, mode 2
            // adds "_n" and mode 3 adds "_h" after the decoded prefix plus 4. Any other mode
            // leaves levelData unset.
            levelData = LevelLoader.ParserDataFromTxtFile<LevelData>(
                EncryptManager.decode("GBcXC0I=") + levelInt);
        }
        else if (GameSharedPref.GetCurrentMode() == 2)
        {
            levelData = LevelLoader.ParserDataFromTxtFile<LevelData>(
                EncryptManager.decode("GBcXC0I=") + levelInt + "_n");
        }
        else if (GameSharedPref.GetCurrentMode() == 3)
        {
            levelData = LevelLoader.ParserDataFromTxtFile<LevelData>(
                EncryptManager.decode("GBcXC0I=") + levelInt + "_h");
        }

        if(levelInt == 1)
        {
            // level 1 show hand tutorial
            SingletonGame<HandTutorial>.Instance.Show();
        }
        else
        {
            SingletonGame<HandTutorial>.Instance.Kill();
        }

    }

    public string GetLevelMode()
    {
        if(GameSharedPref.GetCurrentMode() == 1)
        {
            return Constants.EASY_MODE;
        }
        else if (GameSharedPref.GetCurrentMode() == 2)
        {
            return Constants.MEDIUM_MODE;
        }
        else if (GameSharedPref.GetCurrentMode() == 3)
        {
            return Constants.HARD_MODE;
        }
        // Unknown modes fall back to the easy label.
        return Constants.EASY_MODE;
    }

    public string GetGameType()
    {
        if(levelData.mode == 0)
        {
            return EncryptManager.decode("IxMXCw==");
        }
        else if (levelData.mode == 1)
        {
            return EncryptManager.decode("IBsMC1w=");
        }

        return string.Empty;
    }

    void Start()
    {
        // Start runs after Awake, so levelData is already loaded when the map prefab is created.
        Utils.LoadPrefab(levelData.map_name, true, false, GameManager.Instance.parentMainGame);
        SettingManager.Instance.Init();
    }

    public void StartGame()
    {
        MapManager.Instance.Spawn(levelData.waves);
    }

    public bool IsWaveMode { get { return levelData.mode == 0; } }

    public bool IsTimerMode { get { return levelData.mode == 1; } }

}
