/*
 * Tweens straight to the target's launch-time position, then hits only that enemy with the tower
 * and despawns.
 */
using DG.Tweening;
using UnityEngine;
public class BulletMachine : Bullet
{
    public Enemy enemy { get; set; }
    
    public void Move()
    {
        bulletTransform
            .DOMove(enemy.enmTrans.position, speed * Time.fixedDeltaTime)
                .OnComplete(() =>
        {
            enemy.UpdateHPTower(tower);
            Explosion();
        });
    }
}
