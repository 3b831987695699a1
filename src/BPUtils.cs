using UnityEngine;

/// <summary>
/// Finds a component in the scene, or makes it from its Resources prefab.
/// </summary>
public static class BPUtils
{
    /// <summary>
    /// The scene's T, else a copy of the Resources prefab named name and its T; null when there is
    /// no such prefab.
    /// </summary>
    public static T FindOrLoadResource<T>(string name) where T : Component
    {
        T found = Object.FindObjectOfType<T>();
        if (found != null)
        {
            return found;
        }
        GameObject prefab = Resources.Load(name, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
        return go.GetComponent<T>();
    }
}
