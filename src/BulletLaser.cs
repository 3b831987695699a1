/*
 * Flies a laser bullet in a straight line to the target's launch-time position, then passes the
 * firing tower to every enemy collider found within 0.5 units.
 */
using DG.Tweening;
using UnityEngine;

public class BulletLaser : Bullet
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
        posBullets[0] = enemy.enmTrans.position;
        
        // Duration is speed times the fixed timestep, for example 10 × 0.02 = 0.2 seconds, so a
        // larger speed gives a slower bullet.
        bulletTransform
            .DOPath(posBullets, speed * Time.fixedDeltaTime, PathType.Linear, PathMode.TopDown2D, 0, Color.red)
                .SetLookAt(0.01f)
                    .SetEase(Ease.Linear)
                        .OnComplete(() =>
        {
            Collider[] cols = Physics.OverlapSphere(bulletTransform.position, 0.5f, 1 << LayerMask.NameToLayer(EncryptManager.decode("MRwEA0cIEg==")));
            
            if(cols.Length > 0)
            {
                foreach(Collider col in cols)
                {
                    col.GetComponent<Enemy>().UpdateHPTower(tower);
                }
            }

            TowerSound.Instance.PlayExplosionRocket();
            Explosion();
        });
    }
}
