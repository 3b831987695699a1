using UnityEngine;

/// <summary>
/// Base of every buildable tower: its build cost and the map slot it stands on once put.
/// </summary>
public class Tower : MonoBehaviour
{
    public float cost;

    [HideInInspector]
    public MapPosition mapPosition;

    /// <summary>
    /// Called when the dragged tower is dropped on a free slot.
    /// </summary>
    public virtual void PutToMap()
    {
    }
}
