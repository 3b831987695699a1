/*
 * Runs one play session. Awake resets the map, builds the tower shop buttons, starts a five-second
 * countdown and marks the context as in-game. Start sets up the level's mode panel, loads the
 * starting money and enables only the towers that money can buy. When the countdown reaches zero,
 * the timer or wave display starts and LevellManager begins spawning. Money changes go through
 * UpdateCostGame, which refreshes the shop and the upgrade tool; GameOver and Winning halt
 * spawning, enemy tweens and tower coroutines before showing a popup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Rooster;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    public tk2dCamera cameraGame;
    public tk2dCamera cameraUI;

    public Enemy[] enemies;

    public Transform parentMainGame;
    public Transform panelTower;
    public tk2dTextMesh txtPoint;
    [Header("FiledRunner")]
    public tk2dTextMesh txtFieldRunner;
    public tk2dTextMesh txtFieldRunnerTimer;
    public tk2dTextMesh txtCostGame;
    public tk2dTextMesh txtLevel;

    /// <summary>
    /// These are countdown seconds: StartGame decrements once per second, so the label shows 4, 3,
    /// 2, 1, 0 and play begins after five seconds.
    /// </summary>
    private int timerStart = 5;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }

    public int costGame { get; set; }
    public int totalPoint { get; set; }

    private void Awake()
    {
        MapUtils.ResetMap();
        LoadTowers();
        StartCoroutine(StartGame());
        GameContext.Instance.SetGameState(GameContext.MAIN_GAME);

		SoundManager.Instance.StopAllMusic();
    }

    private void Start()
    {
        if (LevellManager.Instance.IsWaveMode)
        {
            ModeWave.Instance.Init();
        }
        else if (LevellManager.Instance.IsTimerMode)
        {
            ModeTimer.Instance.Init();
        }
        costGame = LevellManager.Instance.levelData.cost;
        txtCostGame.text = LevellManager.Instance.levelData.cost.ToString();

        // This relies on towerItemList, which LoadTowers filled in Awake, so the button states
        // match the starting money.
        CheckCostEnoughtBuyTower();
        // The level label joins decoded text pieces, the saved level number and the difficulty
        // name.
        txtLevel.text = EncryptManager.decode("OBcXC0JN") + GameSharedPref.GetCurrentLevel() + EncryptManager.decode("VF9B") + LevellManager.Instance.GetLevelMode();
        Singleton<AdmobManager>.Instance.HideBanner();
        Singleton<AdmobManager>.Instance.RequestInterstitial();
		SingletonGame<AchivementManager>.Instance.ClearObjectList();
    }

    private IEnumerator StartGame()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            timerStart--;
            txtFieldRunnerTimer.text = timerStart.ToString();
            if (timerStart == 0)
            {
                txtFieldRunner.gameObject.SetActive(false);
                txtPoint.gameObject.SetActive(true);
                if (LevellManager.Instance.IsTimerMode)
                {
                    ModeTimer.Instance.StartSubTime();
                }
                else if (LevellManager.Instance.IsWaveMode)
                {
                    ModeWave.Instance.StartWave();
                }
                LevellManager.Instance.StartGame();
                // Leaving the loop ends the countdown, so it never ticks on below zero.
                yield break;
            }
        }
    }

    List<TowerItem> towerItemList = new List<TowerItem>();

    public void LoadTowers()
    {
        // Sorted by descending cost, so the most expensive tower sits at index 0 at x=0 and
        // cheaper ones extend to the left.
        var towerAiList = TowerConfig.Instance.GetListSelectionTowerAI().OrderByDescending(d => d.cost).ToList();
        for (int i = 0; i < towerAiList.Count; i++)
        {
            var towerAi = towerAiList[i];
            var towerItemPrefab = TowerConfig.Instance.GetTowerItemByName(towerAi.towerAnim);
            var towerItem = Instantiate(towerItemPrefab.gameObject, transform.position, Quaternion.identity);
            towerItem.transform.parent = panelTower;
            // Slots are 1.15 units apart: i=2 gives x = -2 - 0.3 = -2.3.
            towerItem.transform.localPosition = new Vector3(-i - i*0.15f, 0, 0);

            towerItemList.Add(towerItem.GetComponent<TowerItem>());
        }
    }

    public void UpdateCostGame(int cost)
    {
        // The value is added exactly as given, so spending has to pass a negative amount.
        costGame += cost;
        txtCostGame.text = costGame.ToString();
        CheckCostEnoughtBuyTower();
        CircleTool.Instance.CheckEnoughUpgrade();
    }

    private void CheckCostEnoughtBuyTower()
    {
        for (int i = 0; i < towerItemList.Count; i++)
        {
            // A tower is enabled when its cost is at most costGame, so an exactly equal cost
            // counts as affordable.
            if (towerItemList[i].tower.cost > costGame)
            {
                towerItemList[i].Deactived();
            }
            else
            {
                towerItemList[i].Actived();
            }
        }
    }

    public void UpdatePoint(int point)
    {
        totalPoint += point;
        txtPoint.text = totalPoint.ToString();
    }

    private void StopEnemyWalk()
    {
        var enemies = FindObjectsOfType<Enemy>();
        if (enemies.Length > 0)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                // Killing the tweens on each enemy's transform stops its path movement where it
                // stands.
                DOTween.Kill(enemies[i].transform);
            }
        }
        StopAllTower();
    }

    private void StopAllTower()
    {
        var towers = FindObjectsOfType<TowerAI>();
        if (towers.Length > 0)
        {
            for (int i = 0; i < towers.Length; i++)
            {
                towers[i].StopAllCoroutines();
            }
        }
    }

	public void GameOver()
    {
        MapManager.Instance.StopAllCoroutines();
        StopEnemyWalk();
		// The lose popup waits one second after everything is halted; Winning shows its popup
		// right after recording the passed level.
		DOTween.Sequence().AppendInterval(1).AppendCallback(() => {
			PopupLose.Instance.Show();
		});
    }

    public void Winning()
    {
        MapManager.Instance.StopAllCoroutines();
        GameSharedPref.PassLevel();
        StopEnemyWalk();
        PopupVictory.Instance.Show();
    }
}
