using UnityEngine;

/// <summary>
/// The range circle put on a tower while it is dragged: white over a free slot, red otherwise. It
/// stays active so that Instance can find it, and is hidden by a zero scale. The circle sprite is
/// one unit across, so its scale is the diameter of the saved (upgraded) range the tower fires with.
/// </summary>
public class CircleTool : MonoBehaviour
{
    private static CircleTool instance;

    private tk2dSprite sprite;
    private TowerAI towerAI;

    public static CircleTool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CircleTool>();
            }
            return instance;
        }
    }

    void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
        transform.localScale = Vector3.zero;
    }

    public void SetParent(Transform tower)
    {
        towerAI = tower.GetComponent<TowerAI>();
        transform.parent = tower;
        transform.position = tower.position;
        transform.localScale = Vector3.one * TowerConfig.Instance.GetTowerPref(towerAI.towerAnim).range * 2f;
        ColorNotMerge();
    }

    public void RemoveParent()
    {
        towerAI = null;
        transform.parent = null;
        transform.localScale = Vector3.zero;
    }

    public void ColorMerge()
    {
        sprite.color = new Color(1f, 1f, 1f);
    }

    public void ColorNotMerge()
    {
        sprite.color = new Color(1f, 0f, 0f);
    }

    /// <summary>
    /// Called after every coin change: when the coins no longer cover the tower the circle is on,
    /// the circle turns red.
    /// </summary>
    public void CheckEnoughUpgrade()
    {
        if (towerAI != null && GameManager.Instance.costGame < towerAI.cost)
        {
            ColorNotMerge();
        }
    }
}
