/*
 * Shows a pooled text with the coin amount and "$" at a position, lifts it 0.18 units over 0.45
 * seconds, then returns it to the pool.
 */
using DG.Tweening;
using Rooster;
using UnityEngine;

public class HUDCoin : MonoBehaviour
{
    public static void Spawn(Transform transPos, float coin)
    {
        var txt = PoolUtils.Spawn<tk2dTextMesh>(EncryptManager.decode("PAcFOksVFQ=="), transPos.position, Quaternion.identity);
        txt.text = coin + "$";
        txt.transform.DOMoveY(transPos.position.y + 0.18f, 0.45f).OnComplete(() => { PoolUtils.Despawn(txt.transform); });
    }
}
