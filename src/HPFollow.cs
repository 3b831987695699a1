using Rooster;
using UnityEngine;

/// <summary>
/// Pooled hp label that rides above one enemy and goes back to the pool when its enemy does.
/// </summary>
public class HPFollow : MonoBehaviour
{
    public tk2dTextMesh txtHp;

    private Enemy enemy;
    private Vector3 offset = new Vector3(0, 0.35f, 0);

    public void Follow(Enemy enemy)
    {
        this.enemy = enemy;
    }

    void Update()
    {
        if (enemy == null || !enemy.gameObject.activeSelf)
        {
            enemy = null;
            PoolUtils.Despawn(transform);
            return;
        }
        transform.position = enemy.enmTrans.position + offset;
        txtHp.text = ((int)enemy.hp).ToString();
    }
}
