using System.Collections.Generic;
using DG.Tweening;
using Rooster;
using UnityEngine;

public enum EnemyType
{
    Walk,
    Flying
}

public enum EnemySoundType
{
    SuperTrooper,
    TheRunner,
    JammedJeep,
    SideHacker,
    AirPlane
}

public enum EnemyDirection
{
    UP,
    DOWN,
    LEFT,
    RIGHT
}

/// <summary>
/// One pooled enemy: walks its waypoint path at its speed, takes tower and air-strike damage, and
/// pays its coins and points once when killed. Reaching the end of the path costs a life in wave mode.
/// </summary>
public class Enemy : MonoBehaviour
{
    public string enemyName;
    public EnemyType enemyType;
    public EnemySoundType soundType;
    public float hp;
    public float speed;
    public int coin;
    public int point;
    // The AchivementManager title a kill counts for, e.g. AchivementManager.Infantry.
    public string achievement;

    [HideInInspector]
    public Transform enmTrans;

    private float maxHp;
    private bool isDead;
    private WayPointEnemy wayPoint;
    // The path segment the enemy was last known to walk on; it only moves forward.
    private int segment;

    void Awake()
    {
        enmTrans = transform;
        maxHp = hp;
    }

    void OnEnable()
    {
        // A pooled enemy comes back with the prefab's full hp.
        hp = maxHp;
        isDead = false;
    }

    /// <summary>
    /// Starts at the first point and walks the whole path at a constant speed in world units per
    /// second.
    /// </summary>
    public void EnemyMove(WayPointEnemy wayPoint)
    {
        this.wayPoint = wayPoint;
        segment = 0;
        Vector3[] points = wayPoint.hoPath.Points;
        enmTrans.position = points[0];
        enmTrans.DOPath(points, PathLength(points) / speed, PathType.Linear, PathMode.TopDown2D).SetEase(Ease.Linear).OnComplete(ReachEnd);
    }

    /// <summary>
    /// Takes the tower's attack; a tower with a time impact (the frozen tower) also halves the
    /// speed for that many seconds.
    /// </summary>
    public void UpdateHPTower(Tower tower)
    {
        // A bullet may land after its target was killed or got through.
        if (isDead)
            return;

        TowerAI towerAI = (TowerAI)tower;
        if (towerAI.timeImpact > 0)
        {
            Slow(towerAI.timeImpact);
        }
        UpdateHPDirect(towerAI.attack);
    }

    /// <summary>
    /// The first blow that takes hp to 0 pays out; later blows on the same life do nothing more.
    /// </summary>
    public void UpdateHPDirect(float damage)
    {
        hp -= damage;
        if (hp <= 0 && !isDead)
        {
            isDead = true;
            GameManager.Instance.UpdateCostGame(coin);
            GameManager.Instance.UpdatePoint(point);
            HUDCoin.Spawn(enmTrans, coin);
            TowerSound.Instance.PLaySoliderDead(soundType);
            SingletonGame<AchivementManager>.Instance.AddObject(achievement);
            if (LevellManager.Instance.IsTimerMode)
            {
                ModeTimer.Instance.UpdateNumberKill();
            }
            DOTween.Kill(enmTrans);
            PoolUtils.Despawn(enmTrans);
        }
    }

    private void ReachEnd()
    {
        // An enemy that got through can no longer be killed for coins.
        isDead = true;
        if (LevellManager.Instance.IsWaveMode)
        {
            ModeWave.Instance.UpdateLife();
        }
        PoolUtils.Despawn(enmTrans);
    }

    /// <summary>
    /// Re-runs the rest of the path from where the enemy stands: the stretch it covers in time
    /// seconds at half speed, then the remainder at full speed. A new slow replaces the old one.
    /// </summary>
    private void Slow(float time)
    {
        DOTween.Kill(enmTrans);

        List<Vector3> rest = RemainingPath();
        float slowSpeed = speed / 2f;
        float slowDistance = slowSpeed * time;

        // Cut the rest of the path at slowDistance.
        List<Vector3> slowPart = new List<Vector3>();
        Vector3 from = enmTrans.position;
        int i = 0;
        while (i < rest.Count && slowDistance >= Vector3.Distance(from, rest[i]))
        {
            slowDistance -= Vector3.Distance(from, rest[i]);
            from = rest[i];
            slowPart.Add(from);
            i++;
        }
        if (i < rest.Count)
        {
            from = Vector3.MoveTowards(from, rest[i], slowDistance);
            slowPart.Add(from);
        }
        Vector3[] fastPart = rest.GetRange(i, rest.Count - i).ToArray();

        enmTrans.DOPath(slowPart.ToArray(), PathLength(enmTrans.position, slowPart) / slowSpeed, PathType.Linear, PathMode.TopDown2D).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (fastPart.Length == 0)
            {
                ReachEnd();
            }
            else
            {
                enmTrans.DOPath(fastPart, PathLength(enmTrans.position, fastPart) / speed, PathType.Linear, PathMode.TopDown2D).SetEase(Ease.Linear).OnComplete(ReachEnd);
            }
        });
    }

    /// <summary>
    /// The waypoints still ahead: the end of the segment the enemy stands on and every point after it.
    /// </summary>
    private List<Vector3> RemainingPath()
    {
        Vector3[] points = wayPoint.hoPath.Points;
        float best = float.MaxValue;
        int current = segment;
        for (int i = segment; i < points.Length - 1; i++)
        {
            float distance = DistanceToSegment(enmTrans.position, points[i], points[i + 1]);
            if (distance < best)
            {
                best = distance;
                current = i;
            }
        }
        segment = current;

        List<Vector3> rest = new List<Vector3>();
        for (int i = segment + 1; i < points.Length; i++)
        {
            rest.Add(points[i]);
        }
        return rest;
    }

    private static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
    {
        Vector3 ab = b - a;
        float lengthSqr = Vector3.Dot(ab, ab);
        float t = lengthSqr > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / lengthSqr) : 0;
        return Vector3.Distance(p, a + ab * t);
    }

    private static float PathLength(Vector3[] points)
    {
        return PathLength(points[0], points);
    }

    private static float PathLength(Vector3 from, IList<Vector3> points)
    {
        float length = 0;
        for (int i = 0; i < points.Count; i++)
        {
            length += Vector3.Distance(from, points[i]);
            from = points[i];
        }
        return length;
    }
}
