// Stand-in for HOTween (Holoville): only Init and the HOPath component that holds a route's points.
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// HOTween's setup call; nothing here needs setting up, so it only notes that it was called.
    /// </summary>
    public static class HOTween
    {
        static bool initialized;

        public static void Init(bool permanentInstance, bool renameInstance, bool allowOverloading)
        {
            initialized = true;
        }
    }
}

namespace Holoville.HOTween.Path
{
    /// <summary>
    /// A path component: the world positions of its points, filled by the host.
    /// </summary>
    public class HOPath : MonoBehaviour
    {
        public Vector3[] Points = new Vector3[0];
    }
}
