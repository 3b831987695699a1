// Stand-in for the cross-promotion ads plug-in's manager component: it does nothing.
using UnityEngine;

/// <summary>
/// Preloaded by the map; has no behaviour of its own.
/// </summary>
public class CrossAdsManager : MonoBehaviour
{
}
