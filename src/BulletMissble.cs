/*
 * Follows a one-point linear path to the target's launch-time position while facing along it, then
 * hits only that enemy, explodes and plays the rocket sound.
 */
using DG.Tweening;
using Rooster;
using UnityEngine;

public class BulletMissble : Bullet
{
    Vector3[] posBullets = new Vector3[1];

    public Enemy enemy { get; set; }

    public override void Awake()
    {
        base.Awake();
        blRenderer = GetComponent<Renderer>();
    }

    public void Move()
    {
        // The target point is captured once per launch, so the bullet does not follow an enemy
        // that moves afterwards.
        posBullets[0] = enemy.enmTrans.position;

        bulletTransform
            .DOPath(posBullets, speed * Time.fixedDeltaTime, PathType.Linear, PathMode.TopDown2D, 0, Color.red)
            .SetLookAt (0.01f)
            .SetEase (Ease.Linear)
            .OnComplete (() =>
        {
            enemy.UpdateHPTower(tower);
            Explosion();
            TowerSound.Instance.PlayExplosionRocket();
        });
    }
}
