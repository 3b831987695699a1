using System.Collections;
using DG.Tweening;
using Rooster;
using UnityEngine;

/// <summary>
/// The level 1 hand that keeps moving from the tower bar to the first build slot until the first
/// tower is built.
/// </summary>
public class HandTutorial : SingletonGame<HandTutorial>
{
    public void Show()
    {
        gameObject.SetActive(true);
        StartCoroutine(MoveHand());
    }

    public void Hide()
    {
        DOTween.Kill(transform);
        gameObject.SetActive(false);
    }

    public void Kill()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Show runs before the map is loaded, so the move starts a frame later, once the map has its
    /// slots. The first tower bar item sits at the bar's own position.
    /// </summary>
    private IEnumerator MoveHand()
    {
        yield return null;
        while (MapUtils.GetAllSelectAreas().Count == 0)
        {
            yield return null;
        }
        transform.position = GameManager.Instance.panelTower.position;
        transform.DOMove(MapUtils.GetAllSelectAreas()[0].position, 1.5f).SetLoops(-1);
    }
}
