// Stands in for the Unity game engine (namespace UnityEngine): objects, components, scenes, the frame loop, math, input, physics queries, saved prefs, resources, audio, logging and web requests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: scene builders, the frame step, prefab assets, resources and the record.</summary>
    public static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> records = new List<string>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static bool building;
        internal static bool inStep;
        internal static int frame;
        internal static double time;
        internal static string pendingLoad;

        public static string SceneName { get; private set; }
        public static List<string> Records => records;
        public static event Action<float> Stepped;
        public static event Action<string> Recorded;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                throw new InvalidOperationException("Unknown scene: " + name);
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT is null && !go.isAsset && !go.destroyed && !Tree(go).Any(g => g.kept))
                {
                    DestroyNow(go);
                }
            }
            SceneName = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                Sync(go);
            }
        }

        public static void Step(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.BeginStep();
            inStep = true;
            try
            {
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    if (mb.live && !mb.started && !mb.destroyed)
                    {
                        mb.started = true;
                        Message(mb, "Start");
                    }
                }
                // Each step sends only Start and Update to behaviours, then advances coroutines.
                // Unity also sends FixedUpdate, LateUpdate and its other per-frame messages, and
                // no behaviour receives those here.
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    if (mb.live && mb.started && !mb.destroyed) Message(mb, "Update");
                }
                foreach (Coroutine co in routines.ToArray())
                {
                    if (!co.done && co.lastFrame != frame && co.Ready()) co.Advance();
                }
                routines.RemoveAll(co => co.done);
                if (Stepped != null)
                {
                    foreach (Action<float> handler in Stepped.GetInvocationList())
                    {
                        try
                        {
                            handler(deltaTime);
                        }
                        catch (Exception e)
                        {
                            Fail(e);
                        }
                    }
                }
                for (int i = 0; i < destroyQueue.Count; i++)
                {
                    DestroyNow(destroyQueue[i]);
                }
                destroyQueue.Clear();
            }
            finally
            {
                inStep = false;
                Input.EndStep();
            }
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadScene(name);
            }
        }

        public static void Run(float seconds)
        {
            double end = time + seconds;
            while (time + 1e-4 < end)
            {
                Step(0.02f);
            }
        }

        public static GameObject Asset(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                g.isAsset = true;
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    mb.live = false;
                    Kill(mb);
                }
            }
            return go;
        }

        public static void AddResource(string name, Object asset)
        {
            if (asset is GameObject go) Asset(go);
            resources[name] = asset;
        }

        public static void Record(string line)
        {
            records.Add(line);
            Recorded?.Invoke(line);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT is null && !go.destroyed) DestroyNow(go);
            }
            objects.Clear();
            routines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            resources.Clear();
            placeholders.Clear();
            records.Clear();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            LayerMask.Reset();
            Random.InitState(Environment.TickCount);
            Screen.width = 1280;
            Screen.height = 720;
            Time.deltaTime = 0f;
            Time.fixedDeltaTime = 0.02f;
            time = 0;
            frame = 0;
            pendingLoad = null;
            building = false;
            inStep = false;
            SceneName = null;
        }

        internal static List<GameObject> Visible() => objects.Where(go => !go.isAsset && !go.destroyed && go.activeInHierarchy).ToList();

        static List<MonoBehaviour> LiveBehaviours() => objects.Where(go => !go.isAsset && !go.destroyed).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(mb => mb.live).ToList();

        internal static List<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject))).ToList();

        internal static void Sync(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                SyncComponent(c as MonoBehaviour);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            Sync(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        /// <summary>Awake once when first active, then OnEnable/OnDisable as enabled-and-active changes.</summary>
        internal static void SyncComponent(MonoBehaviour mb)
        {
            if (mb is null || mb.destroyed || building) return;
            GameObject go = mb.gameObject;
            if (go.isAsset || go.destroyed || go.dying) return;
            if (!go.activeInHierarchy)
            {
                Kill(mb);
                Disable(mb);
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            bool want = mb.enabled && !mb.destroyed && !go.destroyed && go.activeInHierarchy;
            if (want && !mb.live)
            {
                mb.live = true;
                Message(mb, "OnEnable");
            }
            else if (!want) Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.live)
            {
                mb.live = false;
                Message(mb, "OnDisable");
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0 && !m.ContainsGenericParameters);
            }
            return methods[(type, name)] = found;
        }

        internal static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m != null) Call(mb, m);
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m)
        {
            try
            {
                IEnumerator routine = m.Invoke(mb, null) as IEnumerator;
                if (routine != null && m.ReturnType == typeof(IEnumerator)) StartRoutine(mb, routine);
            }
            catch (Exception e)
            {
                Fail(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        internal static void Fail(Exception e)
        {
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " " + where : ""));
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (inStep) destroyQueue.Add(obj);
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyTree(go);
            }
            else if (obj is Component component)
            {
                // Destroying a Transform is silently ignored here. Unity also refuses it, but logs
                // an error saying so.
                if (component is Transform) return;
                if (component is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Message(mb, "OnDestroy");
                    Kill(mb);
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.dying) return;
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree)
            {
                g.dying = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    Disable(mb);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    if (mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
                }
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    Kill(c as MonoBehaviour);
                }
                objects.Remove(g);
            }
            Transform parent = go.transform.parentT;
            if (!(parent is null))
            {
                parent.children.Remove(go.transform);
                go.transform.parentT = null;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            routines.Add(co);
            co.Advance();
            return co;
        }

        /// <summary>Ends the coroutines of mb.</summary>
        internal static void Kill(MonoBehaviour mb)
        {
            if (mb is null) return;
            foreach (Coroutine co in routines)
            {
                if (ReferenceEquals(co.owner, mb)) co.done = true;
            }
        }

        /// <summary>Deep-copies the hierarchy of original and its component fields (references into it re-pointed at the copies), then wakes the copies.</summary>
        internal static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = place ? position : source.transform.position;
            copy.transform.localRotation = place ? rotation : source.transform.rotation;
            Dictionary<object, object> visited = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, visited);
            }
            foreach (GameObject g in Tree(copy))
            {
                Sync(g);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            if (!(parent is null))
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Dictionary<object, object> visited)
        {
            for (Type t = from.GetType(); !t.IsAssignableFrom(typeof(MonoBehaviour)); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map, visited));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, Dictionary<object, object> visited)
        {
            if (value == null) return null;
            Object copy;
            if (value is Object o) return map.TryGetValue(o, out copy) ? copy : value;
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            object done;
            if (visited.TryGetValue(value, out done)) return done;
            if (value is Array array && array.Rank == 1)
            {
                Array fresh = Array.CreateInstance(type.GetElementType(), array.Length);
                visited[value] = fresh;
                for (int i = 0; i < array.Length; i++)
                {
                    fresh.SetValue(CopyValue(array.GetValue(i), map, visited), i);
                }
                return fresh;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList fresh = (IList)Activator.CreateInstance(type);
                visited[value] = fresh;
                foreach (object item in (IList)value)
                {
                    fresh.Add(CopyValue(item, map, visited));
                }
                return fresh;
            }
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    Object target = part.Target as Object;
                    result = Delegate.Combine(result, !(target is null) && map.TryGetValue(target, out copy) ? Delegate.CreateDelegate(part.GetType(), copy, part.Method) : part);
                }
                return result;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Engine).Assembly)
            {
                object fresh = RuntimeHelpers.GetUninitializedObject(type);
                visited[value] = fresh;
                CopyFields(value, fresh, map, visited);
                return fresh;
            }
            return value;
        }
    }

    /// <summary>Base of everything the engine owns; compares equal to null once destroyed.</summary>
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c) c.gameObject.name = value;
                else objectName = value;
            }
        }

        public override int GetHashCode() => base.GetHashCode();
        public override bool Equals(object other) => (other == null || other is Object) && Same(this, other as Object);

        static bool Same(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            return b is null ? a.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);

        /// <summary>
        /// Outside Engine.Step the object is destroyed at once, so it already compares equal to
        /// null on the next line. Unity always defers Destroy until after the current Update loop.
        /// Inside a step the object is queued until the step's end, as in Unity.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object is marked, a child as well as a root. LoadScene then keeps the whole root
            // tree that contains it. Unity accepts only root objects (or components on them) and
            // warns for a child.
            if (!(go is null)) go.kept = true;
        }

        /// <summary>
        /// Every instance field of each component is copied, private and non-serialized ones
        /// included, where Unity copies only serialized fields. Lists and one-dimensional arrays
        /// are always copied. Other nested objects are copied only when they are [Serializable] and
        /// declared in this assembly; otherwise they are shared with the original.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Copy(original, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Copy(original, true, position, rotation);

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Visible())
            {
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.Visible())
            {
                if (go is T g) found.Add(g);
                found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    /// <summary>An entity in a scene (or a prefab asset): a Transform, components, tag, layer and an active flag.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool kept;
        internal bool dying;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)Attach(new Transform());
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        internal MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            Engine.SyncComponent(c as MonoBehaviour);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        /// <summary>Calls the named method on every behaviour; logs an error when none has it.</summary>
        public void SendMessage(string methodName)
        {
            if (destroyed || isAsset || !activeInHierarchy) return;
            bool found = false;
            foreach (MonoBehaviour mb in Behaviours())
            {
                MethodInfo m = mb.destroyed ? null : Engine.Method(mb.GetType(), methodName);
                if (m != null)
                {
                    found = true;
                    Engine.Call(mb, m);
                }
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.Visible())
            {
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && !(t is null) && t.name == path[i])
                {
                    t = t.parentT;
                    i--;
                }
                if (i < 0 && (!name.StartsWith("/") || t is null)) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Visible().Where(go => go.tag == tag).ToArray();
    }

    /// <summary>A part attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                Engine.SyncComponent(this as MonoBehaviour);
            }
        }
    }

    /// <summary>Base of game scripts: gets the engine's messages and runs coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartRoutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this)) routine.done = true;
        }

        public void StopAllCoroutines() => Engine.Kill(this);
    }

    /// <summary>Position, rotation and scale and the place in the hierarchy; world position is the parent's plus the local one.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles => localRotation.eulerAngles;

        public Vector3 position
        {
            // The world position is only the parent's position plus the local one, so a rotated or
            // scaled parent has no effect on it; Unity applies the parent's rotation and scale.
            // Example: a parent at (1,0,0) turned 90 degrees about z with a child at local (1,0,0)
            // gives (2,0,0) here and (1,1,0) in Unity.
            get { return parentT is null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT is null ? value : value - parentT.position; }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (ReferenceEquals(value, parentT)) return;
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                if (!(value is null))
                {
                    value.children.Add(this);
                    if (value.gameObject.isAsset) Engine.Asset(gameObject);
                }
                position = worldPosition;
                rotation = worldRotation;
                Engine.SyncTree(gameObject);
            }
        }

        public Transform GetChild(int index) => children[index];

        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastFrame;
        object wait;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (owner.destroyed)
            {
                done = true;
                return false;
            }
            if (wait is WaitForSeconds) return Engine.time + 1e-4 >= resumeAt;
            // Any yielded value other than WaitForSeconds or an unfinished Coroutine resumes on
            // the next step: null, a number, a WWW or any other object. In Unity a yielded WWW or
            // AsyncOperation instead waits until it is done.
            return !(wait is Coroutine co) || co.done;
        }

        internal void Advance()
        {
            lastFrame = Engine.frame;
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Fail(e);
                    break;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    stack.Push(inner);
                    continue;
                }
                wait = top.Current;
                if (wait is WaitForSeconds seconds) resumeAt = Engine.time + seconds.seconds;
                return;
            }
            done = true;
        }
    }

    /// <summary>Yielded by a coroutine to wait that many seconds of game time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Game time: the current step's delta, the time since the start and the fixed step.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)Engine.time;
    }

    /// <summary>Input as the host sets it: the mouse position and keys pressed for the next step.</summary>
    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginStep()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void EndStep() => down.Clear();

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Key codes (with the engine's numbers).</summary>
    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>Screen size in pixels, set by the host.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// <summary>An orthographic camera: converts between screen pixels and world units from its position and size.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            // The camera's rotation, the orthographic flag and any viewport rect are ignored, and
            // the full Screen size is used. The result therefore matches Unity only for an
            // unrotated, full-screen orthographic camera. Example: orthographicSize 5 at height
            // 720 gives 10/720 world units per pixel.
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel, cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width / 2f, (position.y - cam.y) / UnitsPerPixel + Screen.height / 2f, position.z - cam.z);
        }
    }

    /// <summary>Physics queries over colliders of active objects (positions only; shapes are ignored).</summary>
    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (GameObject go in Engine.Visible())
            {
                float dx = go.transform.position.x - position.x;
                float dy = go.transform.position.y - position.y;
                // Only the x and y distance from the object's position to the centre counts. z and
                // each collider's shape and size are ignored, and every Collider on a hit object
                // is returned, where Unity tests each collider's own volume in 3D. Example: radius
                // 1 and an object at (0.8, 0.8, 50) give 0.64+0.64 = 1.28 > 1, so there is no hit
                // whatever the collider's size.
                if ((layerMask & (1 << go.layer)) != 0 && dx * dx + dy * dy <= radius * radius) hits.AddRange(go.components.OfType<Collider>());
            }
            return hits.ToArray();
        }
    }

    /// <summary>Marks an object as something physics queries can hit.</summary>
    public class Collider : Component
    {
    }

    /// <summary>A box-shaped collider.</summary>
    public class BoxCollider : Collider
    {
    }

    /// <summary>A sphere-shaped collider.</summary>
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    /// <summary>Layer names; a new name gets the next free layer from 8 on.</summary>
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        public static int NameToLayer(string layerName)
        {
            int layer = Array.IndexOf(names, layerName);
            if (layer >= 0) return layer;
            // An unknown name is given the next free layer from 8 up instead of -1, which Unity
            // returns for a name not defined in the project. Here -1 comes back only when layers 8
            // to 31 are all taken.
            for (int i = 8; i < names.Length; i++)
            {
                if (names[i] == null)
                {
                    names[i] = layerName;
                    return i;
                }
            }
            return -1;
        }

        internal static void Reset() => Array.Clear(names, 0, names.Length);
    }

    /// <summary>Draws an object.</summary>
    public class Renderer : Component
    {
    }

    /// <summary>Saved preferences, kept in memory.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// The values live only in memory for the process and are cleared by Engine.Reset, unlike
        /// Unity, which saves them between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key) => Get(key, 0f);
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => Get(key, "");
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
    }

    /// <summary>Loads by name: host prefabs, text files under Resources/ beside the assembly, and blank sounds and images.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            Object found;
            if (Engine.resources.TryGetValue(path, out found) && !found.destroyed)
            {
                if (type.IsInstanceOfType(found)) return found;
                if (found is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in new[] { ".txt", ".json" })
                {
                    string file = AppContext.BaseDirectory + "Resources/" + path + ext;
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            // Any path asked for as a sound or image gives a placeholder, the same object again
            // for a repeated path. Unity's Resources.Load returns null when no such asset exists.
            if (type == typeof(AudioClip) || type == typeof(Texture2D) || type == typeof(Texture))
            {
                string key = (type == typeof(AudioClip) ? "audio:" : "texture:") + path;
                if (!Engine.placeholders.TryGetValue(key, out found))
                {
                    found = type == typeof(AudioClip) ? (Object)new AudioClip() : new Texture2D();
                    found.name = path;
                    Engine.placeholders[key] = found;
                }
                return found;
            }
            return null;
        }
    }

    /// <summary>A text file loaded as an asset.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    /// <summary>Base of images.</summary>
    public class Texture : Object
    {
    }

    /// <summary>An image: the bytes of the file it was made from (not decoded here); none when blank.</summary>
    public class Texture2D : Texture
    {
        public byte[] bytes { get; internal set; } = new byte[0];
    }

    /// <summary>A sound; the placeholders here are silent and zero seconds long.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Plays clips; records "Audio: play NAME", "Audio: play NAME (loop)" and "Audio: stop NAME".</summary>
    public class AudioSource : Behaviour
    {
        bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play()
        {
            if (clip is null) return;
            playing = true;
            Engine.Record("Audio: play " + clip.name + (loop ? " (loop)" : ""));
        }

        /// <summary>Records the stop of a looping clip (the zero-length placeholders end at once).</summary>
        public void Stop()
        {
            if (playing && loop && !(clip is null)) Engine.Record("Audio: stop " + clip.name);
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!(clip is null)) Engine.Record("Audio: play " + clip.name);
        }
    }

    /// <summary>Device features of phones.</summary>
    public static class Handheld
    {
        public static void Vibrate() => Engine.Record("Vibrate");
    }

    /// <summary>A shader found by name; every name is taken to exist.</summary>
    public class Shader : Object
    {
        /// <summary>
        /// This never returns null: a new Shader is made on each call. Unity returns null for a
        /// shader name it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>The running application: scene loading (at the end of the step), quitting and opening links (recorded).</summary>
    public static class Application
    {
        public static void LoadLevel(string name) => Engine.pendingLoad = name;
        /// <summary>
        /// The quit is only recorded and the program keeps running, unlike a built Unity player,
        /// which exits.
        /// </summary>
        public static void Quit() => Engine.Record("Application.Quit");
        public static void OpenURL(string url) => Engine.Record("OpenURL " + url);
    }

    /// <summary>The console: every line is recorded with a "Log: ", "Warning: " or "Error: " prefix.</summary>
    public static class Debug
    {
        public static void Log(object message) => Put("Log: ", message);
        public static void LogWarning(object message) => Put("Warning: ", message);
        public static void LogError(object message) => Put("Error: ", message);
        static void Put(string prefix, object message) => Engine.Record(prefix + (message == null ? "Null" : message.ToString()));
    }

    /// <summary>A web request, run at once and synchronously (10 s timeout): GET, or POST with a form.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                // The request runs to the end inside the constructor, blocking the caller up to
                // the 10-second timeout, so text and error can be read at once. Unity's WWW is
                // asynchronous and is read after yielding it or once isDone is true.
                using (HttpResponseMessage response = client.Send(request))
                {
                    MemoryStream body = new MemoryStream();
                    response.Content.ReadAsStream().CopyTo(body);
                    data = body.ToArray();
                    text = Encoding.UTF8.GetString(data);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        readonly byte[] data = new byte[0];

        public string text { get; } = "";
        public string error { get; }
        public Texture2D texture => new Texture2D { bytes = data };

        /// <summary>The response is closed once the constructor returns, so nothing is left to release.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>Fields of a POST request, sent url-encoded.</summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>Inspector heading over a field (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>Hides a field from the inspector (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>Random numbers, seedable with InitState.</summary>
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// NextDouble never returns 1, so max itself is never produced. Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    /// <summary>Float math helpers.</summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Round(float f) => (float)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    /// <summary>A 3D vector or point.</summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 delta = target - current;
            float d = delta.magnitude;
            return d <= maxDistanceDelta || d == 0f ? target : current + delta / d * maxDistanceDelta;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    /// <summary>A rotation. Euler angles follow the engine's order (z, then x, then y) and read back in 0..360.</summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
            Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
            Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
            Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Normalize(this);
                double sinX = 2.0 * (q.w * q.x - q.y * q.z);
                double ax, ay, az;
                if (Math.Abs(sinX) < 0.999999)
                {
                    ax = Math.Asin(sinX);
                    ay = Math.Atan2(2.0 * (q.x * q.z + q.w * q.y), 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
                    az = Math.Atan2(2.0 * (q.x * q.y + q.w * q.z), 1.0 - 2.0 * (q.x * q.x + q.z * q.z));
                }
                else
                {
                    ax = Math.Sign(sinX) * Math.PI / 2;
                    ay = Math.Atan2(-2.0 * (q.x * q.z - q.w * q.y), 1.0 - 2.0 * (q.y * q.y + q.z * q.z));
                    az = 0;
                }
                return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
            }
        }

        static float Wrap(double radians)
        {
            double degrees = radians * 180.0 / Math.PI % 360.0;
            if (degrees < 0) degrees += 360.0;
            return degrees >= 359.99995 ? 0f : (float)degrees;
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude < 1e-10f) return identity;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-10f) r = Vector3.Cross(Math.Abs(f.y) < 0.99f ? new Vector3(0f, 1f, 0f) : new Vector3(1f, 0f, 0f), f);
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            float s;
            if (trace > 0f)
            {
                s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            if (m00 > m11 && m00 > m22)
            {
                s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            if (m11 > m22)
            {
                s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
            return new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
        }

        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(Dot(q, q));
            return m < 1e-10f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            return n < 1e-20f ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            a = Normalize(a);
            b = Normalize(b);
            double dot = Dot(a, b);
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            if (dot > 0.9995)
            {
                float sign = Dot(a, b) < 0f ? -1f : 1f;
                return Normalize(new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t));
            }
            double theta = Math.Acos(dot);
            float wa = (float)(Math.Sin((1 - t) * theta) / Math.Sin(theta));
            float wb = (float)(Math.Sin(t * theta) / Math.Sin(theta));
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    /// <summary>A rectangle: x, y, width, height.</summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>An RGBA color with components from 0 to 1.</summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
    }
}
