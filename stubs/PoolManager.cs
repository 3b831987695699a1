// Stand-in for PoolManager (Path-o-logical Games, namespace PathologicalGames): named pools that reuse copies.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// The pools by name; each SpawnPool puts itself here on Awake.
    /// </summary>
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    /// <summary>
    /// A pool of copies of its prefabs (filled by the host). Spawn reuses a despawned (inactive) copy of
    /// the prefab or instantiates one; Despawn deactivates it.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();

        readonly List<KeyValuePair<Transform, Transform>> copies = new List<KeyValuePair<Transform, Transform>>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform copy = null;
            foreach (KeyValuePair<Transform, Transform> pair in copies)
            {
                if (pair.Key == prefab && pair.Value != null && !pair.Value.gameObject.activeSelf)
                {
                    copy = pair.Value;
                    break;
                }
            }
            if (copy == null)
            {
                copy = ((GameObject)Instantiate(prefab.gameObject, pos, rot)).transform;
                copies.Add(new KeyValuePair<Transform, Transform>(prefab, copy));
            }
            copy.parent = transform;
            copy.position = pos;
            copy.rotation = rot;
            copy.gameObject.SetActive(true);
            return copy;
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefabs.Find(p => p.name == prefabName), pos, rot);
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
        }
    }
}
