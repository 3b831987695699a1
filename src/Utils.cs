using UnityEngine;

/// <summary>
/// Small helpers: loading a prefab from Resources under a parent, the draw order of a 2D Toolkit
/// sprite and a clock text.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Makes a copy of the Resources prefab under parent and returns it. resetPosition puts it at
    /// the parent's origin; resetScale gives it scale one, otherwise it keeps the prefab's scale.
    /// </summary>
    public static GameObject LoadPrefab(string name, bool resetPosition, bool resetScale, Transform parent)
    {
        GameObject prefab = Resources.Load(name, typeof(GameObject)) as GameObject;
        GameObject go = Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
        go.transform.parent = parent;
        if (resetPosition)
        {
            go.transform.localPosition = Vector3.zero;
        }
        if (resetScale)
        {
            go.transform.localScale = Vector3.one;
        }
        return go;
    }

    /// <summary>
    /// A higher order draws in front.
    /// </summary>
    public static void SortSpriteTk2d(tk2dSprite sprite, int order)
    {
        sprite.SortingOrder = order;
    }

    /// <summary>
    /// Seconds as "mm:ss"; 75 gives "01:15".
    /// </summary>
    public static string ConvertSecondToTimer(int seconds)
    {
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
