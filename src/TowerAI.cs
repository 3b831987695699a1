using System;
using System.Collections;
using System.Collections.Generic;
using Rooster;
using UnityEngine;

public enum TowerType
{
    Machine,
    Frozen,
    Rocket,
    Laser,
    Tesla
}

public enum TowerFeature
{
    TrueShot,
    MultiTarget
}

/// <summary>
/// One upgrade step bought in the upgrade scene; attack, range, timeAttack and timeImpact are
/// added to the saved stats in hundredths.
/// </summary>
[Serializable]
public class TowerUpgrade
{
    public string description;
    public float attack;
    public float range;
    public float timeAttack;
    public float timeImpact;
    public float cost;
}

/// <summary>
/// A shooting tower. Once put on the map it takes its saved stats and fires every timeAttack
/// seconds at enemies within range: a MultiTarget tower hits all of them at once, the others fire
/// their bullet at the nearest one.
/// </summary>
public class TowerAI : Tower
{
    public string towerAnim;
    public string towerName;
    public string description;
    public string iconImage;
    public float attack;
    public float range;
    public float timeAttack;
    public float timeImpact;
    public float buyCost;
    public TowerType towerType;
    public TowerFeature towerFeature;
    public TowerUpgrade[] towerUpgrades;
    public Transform bullet;

    /// <summary>
    /// The saved stats include every upgrade bought; the tower's cost also charges the air strike.
    /// </summary>
    public override void PutToMap()
    {
        TowerPref pref = TowerConfig.Instance.GetTowerPref(towerAnim);
        attack = pref.attack;
        range = pref.range;
        timeAttack = pref.time_attack;
        timeImpact = pref.time_impact;

        AtomicBomb.Instance.UpdateAtomic((int)cost);
        StartCoroutine(Shoot());
    }

    /// <summary>
    /// The dragged, idle state: no shooting and the plain tower sprite.
    /// </summary>
    public void ChangeInterface()
    {
        StopAllCoroutines();
        GetComponent<tk2dSprite>().SetSprite(towerAnim);
    }

    /// <summary>
    /// Waits a frame while nothing is in range, and timeAttack seconds after each shot.
    /// </summary>
    private IEnumerator Shoot()
    {
        while (true)
        {
            List<Enemy> targets = EnemiesInRange();
            if (targets.Count == 0)
            {
                yield return null;
                continue;
            }

            if (towerFeature == TowerFeature.MultiTarget)
            {
                foreach (Enemy enemy in targets)
                {
                    enemy.UpdateHPTower(this);
                }
                // The frozen tower has no shooting sound.
                if (towerType == TowerType.Tesla)
                {
                    TowerSound.Instance.PlayThunderShoot();
                }
            }
            else
            {
                Fire(Nearest(targets));
            }
            yield return new WaitForSeconds(timeAttack);
        }
    }

    private void Fire(Enemy enemy)
    {
        Transform shot = PoolUtils.Spawn(bullet, transform.position, Quaternion.identity);
        shot.GetComponent<Bullet>().tower = this;

        BulletMachine machine = shot.GetComponent<BulletMachine>();
        BulletMissble missble = shot.GetComponent<BulletMissble>();
        BulletLaser laser = shot.GetComponent<BulletLaser>();
        if (machine != null)
        {
            machine.enemy = enemy;
            machine.Move();
            TowerSound.Instance.PlayGunMachineShoot();
        }
        else if (missble != null)
        {
            missble.enemy = enemy;
            missble.Move();
            TowerSound.Instance.PlayRocketShoot();
        }
        else if (laser != null)
        {
            laser.enemy = enemy;
            laser.Move();
            TowerSound.Instance.PlayRocketShoot();
        }
    }

    /// <summary>
    /// Active enemies whose x/y distance from the tower is at most range.
    /// </summary>
    private List<Enemy> EnemiesInRange()
    {
        List<Enemy> targets = new List<Enemy>();
        foreach (GameObject item in GameObject.FindGameObjectsWithTag(Tags.ENEMY))
        {
            if (FlatDistance(item.transform.position) <= range)
            {
                targets.Add(item.GetComponent<Enemy>());
            }
        }
        return targets;
    }

    private Enemy Nearest(List<Enemy> targets)
    {
        Enemy nearest = targets[0];
        for (int i = 1; i < targets.Count; i++)
        {
            if (FlatDistance(targets[i].enmTrans.position) < FlatDistance(nearest.enmTrans.position))
            {
                nearest = targets[i];
            }
        }
        return nearest;
    }

    private float FlatDistance(Vector3 position)
    {
        float x = position.x - transform.position.x;
        float y = position.y - transform.position.y;
        return Mathf.Sqrt(x * x + y * y);
    }
}
