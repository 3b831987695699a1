using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Scene singleton: Instance is the scene's T, or a new object with T when the scene has none.
    /// It lives with its scene; after a scene load the destroyed one is found again.
    /// </summary>
    public class SingletonGame<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}
