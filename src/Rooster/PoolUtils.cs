/*
 * Spawns and despawns objects through one PathologicalGames pool, whose name is decoded into
 * POOL_KEY. Each call looks the pool up by name, so the pool must exist in PoolManager before the
 * first spawn. The generic overloads return a component of type T from the spawned instance, and
 * that is null when the instance has no such component.
 */
using UnityEngine;
using PathologicalGames;
using Rooster;

namespace Rooster
{
    public static class PoolUtils
    {
        public static string POOL_KEY = EncryptManager.decode("JB0OAl0=");

        public static T Spawn<T>(Transform transform, Vector3 position, Quaternion rotation) where T : Component
        {
            return PoolManager.Pools[POOL_KEY].Spawn(transform, position, rotation).GetComponent<T>();
        }

        public static T Spawn<T>(string prefapName, Vector3 position, Quaternion rotation) where T : Component
        {
            return PoolManager.Pools[POOL_KEY].Spawn(prefapName, position, rotation).GetComponent<T>();
        }

        public static Transform Spawn(string prefapName, Vector3 position, Quaternion rotation)
        {
            return PoolManager.Pools[POOL_KEY].Spawn(prefapName, position, rotation);
        }

        public static Transform Spawn(Transform transform, Vector3 position, Quaternion rotation)
        {
            return PoolManager.Pools[POOL_KEY].Spawn(transform, position, rotation);
        }


        public static void Despawn(Transform transform)
        {
            // Inactive objects are skipped, so calling this on an object that is already inactive
            // does nothing.
            if (transform.gameObject.activeSelf)
                PoolManager.Pools[POOL_KEY].Despawn(transform);
        }
    }
}
