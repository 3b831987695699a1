using System.Collections;
using Rooster;
using UnityEngine;

/// <summary>
/// Pooled explosion effect; it goes back to the pool once its animation time has passed.
/// </summary>
public class Explosion : MonoBehaviour
{
    public float time;

    void OnEnable()
    {
        StartCoroutine(DespawnAfterTime());
    }

    private IEnumerator DespawnAfterTime()
    {
        yield return new WaitForSeconds(time);
        PoolUtils.Despawn(transform);
    }
}
