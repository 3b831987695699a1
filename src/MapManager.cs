/*
 * Spawns each wave's enemies along set paths and moves through the waves. Spawn stores the waves,
 * starts wave 0 and starts a once-per-second checker. NextWave schedules one coroutine per enemy,
 * and each waits its own delay before taking an enemy and a health bar from the pool. troopNumber
 * counts enemies of the current wave not yet spawned; once it is zero and no objects with the
 * checked tag remain, the next wave starts two seconds later, or wave mode ends in a win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Holoville.HOTween.Path;
using Rooster;
using UnityEngine;

[Serializable]
public class WayPointEnemy
{
    /// <summary>
    /// Pairs a path with the direction the entry arrow should face when a troop starts on that
    /// path.
    /// </summary>
    public HOPath hoPath;
    public ArrowManager.DirectionArrow arrow;
}
[Serializable]
public class Point
{
    public EnemyDirection direction;
    public int way;
}
public class MapManager : MonoBehaviour
{
    private static MapManager instance;
    public Transform spawner;
    public Transform hpFollow;
    public List<WayPointEnemy> points;
    public List<WayPointEnemy> pointFly;

    public static MapManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<MapManager>();
            }
            return instance;
        }
    }

    private LevelData.Wave[] waves;
    private int indexSpawn;
    private int troopNumber;
    private Coroutine checkEndWave;

    public void Spawn(LevelData.Wave[] waves)
    {
        this.waves = waves;
        indexSpawn = 0;
        NextWave(indexSpawn);
        checkEndWave = StartCoroutine(CheckEndWave());
    }

    private void NextWave(int index)
    {
        if(LevellManager.Instance.IsWaveMode)
        {
                        ModeWave.Instance.UpdateWave(index + 1);
        }
        LevelData.Wave item = waves[index];
        troopNumber = 0;
        float timer = 0;
        foreach (LevelData.Troop troop in item.troops)
        {
            for (int i = 0; i < troop.number; i++)
            {
                if (i == 0)
                {
                    timer = troop.time_start;
                }
                else
                {
                    // Spawn times: time_start 2, time_loop 1.5 and number 3 give delays of 2, 3.5
                    // and 5 seconds.
                    timer = troop.time_start + i * troop.time_loop;
                }

                // The enemy template is matched by enemyName; SingleOrDefault throws if two
                // templates share a name.
                Enemy enemy = GameManager.Instance.enemies.SingleOrDefault(d => d.enemyName == troop.name);

                if (enemy.enemyType == EnemyType.Walk)
                {
                    StartCoroutine(SpawnEnemyWalk(enemy, timer, troop, i));
                }
                else if (enemy.enemyType == EnemyType.Flying)
                {
                    StartCoroutine(SpawnEnemyFly(enemy, timer, troop, i));
                }
            }
            // Each spawn coroutine yields before it decrements, so this full total is in place
            // before any decrement happens.
            troopNumber += troop.number;
        }
    }

    private IEnumerator CheckEndWave()
    {
        // logic end wave
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (troopNumber <= 0 && GameObject.FindGameObjectsWithTag(EncryptManager.decode("MRwEA1c=")).Length == 0)
            {
                // Setting troopNumber to 1 stops the check from firing again during the two-second
                // gap before NextWave resets it.
                troopNumber = 1;
                // next wave
                StartCoroutine(CheckNextSpawn());
            }
        }
    }

    private IEnumerator CheckNextSpawn()
    {
        yield return new WaitForSeconds(2);
        indexSpawn++;
        // In timer mode, running out of waves only stops the checker; the timer decides the
        // result.
        if (indexSpawn < waves.Length)
        {
            NextWave(indexSpawn);
        }
        else if (LevellManager.Instance.IsWaveMode)
        {
            GameManager.Instance.Winning();
        }
        else
        {
            StopCoroutine(checkEndWave);
        }
    }

      public IEnumerator SpawnEnemyWalk(Enemy enemy, float time, LevelData.Troop troop, int index)
    {
        yield return new WaitForSeconds(time);
        // random id waypoint
        var paths = troop.path.Split(';');
        List<WayPointEnemy> listWays = new List<WayPointEnemy>();
        for (int j = 0; j < paths.Length; j++)
        {
            var wayP = points.SingleOrDefault(d => d.hoPath.name == paths[j]);
            if (wayP != null)
            {
                listWays.Add(wayP);
            }
        }
        var waypoint = listWays[UnityEngine.Random.Range(0, listWays.Count)];
        var enm = PoolUtils.Spawn<Enemy>(enemy.transform, waypoint.hoPath.transform.position, Quaternion.identity);
        enm.EnemyMove(waypoint);
        HPFollow follow = PoolUtils.Spawn<HPFollow>(hpFollow, waypoint.hoPath.transform.position, Quaternion.identity);
        follow.Follow(enm);
        troopNumber--;

        // Only the first enemy of each troop moves the arrow.
        if (index == 0)
        {
            ArrowManager.Instance.FollowTroopDeploy(enm.transform, waypoint.arrow);
        }

        listWays = null;
    }

    public IEnumerator SpawnEnemyFly(Enemy enemy, float time, LevelData.Troop troop, int index)
    {
        yield return new WaitForSeconds(time);
        // random id waypoint
        var waypoint = pointFly[UnityEngine.Random.Range(0, pointFly.Count)];
        Enemy enm = PoolUtils.Spawn<Enemy>(enemy.transform, waypoint.hoPath.transform.position, Quaternion.identity);
        enm.EnemyMove(waypoint);
        HPFollow follow = PoolUtils.Spawn<HPFollow>(hpFollow, waypoint.hoPath.transform.position, Quaternion.identity);
        follow.Follow(enm);
        troopNumber--;

        if (index == 0)
        {
            ArrowManager.Instance.FollowTroopDeploy(enm.transform, waypoint.arrow);
        }
    }

    private void OnMouseDown()
    {
        //hide tower tool
        CircleTool.Instance.RemoveParent();
    }

    public int GetIndexSpawn()
    {
        return indexSpawn;
    }
}
