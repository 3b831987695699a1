/*
 * Base for pooled projectiles: Awake caches the transform, and Explosion spawns the optional
 * effect and then returns the bullet to the pool.
 */
using UnityEngine;
using Rooster;

public class Bullet : MonoBehaviour
{
    public Transform explosion;
    public float speed;
    protected Transform bulletTransform;
    [HideInInspector]
    public Renderer blRenderer;

    public Tower tower { get; set; }

    public virtual void Awake()
    {
        bulletTransform = transform;
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    public void Explosion()
    {
        Explosion(null);
    }

    /// <summary>
    /// Spawns the effect at the given transform's position, or at the bullet's own position when it
    /// is null; an inactive bullet skips both the effect and Despawn.
    /// </summary>
    public void Explosion(Transform trans)
    {
        if (gameObject.activeSelf)
        {
            if (explosion != null)
            {
                PoolUtils.Spawn<Explosion>(explosion, trans == null ? bulletTransform.position : trans.position, Quaternion.identity);
            }
            
            PoolUtils.Despawn(bulletTransform);
        }
    }
}
