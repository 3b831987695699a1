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
    /// <summary>
    /// The host's handle on the engine: scene builders, the frame step, prefab assets, resources and the
    /// record of what the stand-ins did.
    /// </summary>
    public static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> records = new List<string>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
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
        public static List<string> Records { get { return records; } }
        public static event Action<float> Stepped;
        public static event Action<string> Recorded;

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            Action build;
            if (name == null || !scenes.TryGetValue(name, out build))
            {
                throw new InvalidOperationException("Unknown scene: " + name);
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT is null && !go.isAsset && !go.destroyed && !Kept(go))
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
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    if (mb.live && mb.started && !mb.destroyed)
                    {
                        Message(mb, "Update");
                    }
                }
                foreach (Coroutine co in routines.ToArray())
                {
                    if (!co.done && co.lastFrame != frame && co.Ready())
                    {
                        co.Advance();
                    }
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
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    if (mb.live && mb.started && !mb.destroyed)
                    {
                        Message(mb, "LateUpdate");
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
                    Kill(mb, true);
                }
            }
            return go;
        }

        public static void AddResource(string name, Object asset)
        {
            GameObject go = asset as GameObject;
            if (!(go is null))
            {
                Asset(go);
            }
            resources[name] = asset;
        }

        public static void Record(string line)
        {
            records.Add(line);
            if (Recorded != null)
            {
                Recorded(line);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentT is null && !go.destroyed)
                {
                    DestroyNow(go);
                }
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
            Application.isQuitRequested = false;
            Time.deltaTime = 0f;
            Time.fixedDeltaTime = 0.02f;
            time = 0;
            frame = 0;
            pendingLoad = null;
            building = false;
            inStep = false;
            SceneName = null;
        }

        // ---- objects and messages ----

        internal static List<GameObject> Visible()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.isAsset && !go.destroyed && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (!go.isAsset && !go.destroyed)
                {
                    foreach (Component c in go.components)
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (!(mb is null) && mb.live)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        internal static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddTree(go, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                AddTree(child.gameObject, list);
            }
        }

        static bool Kept(GameObject root)
        {
            return Tree(root).Any(g => g.kept);
        }

        internal static void Sync(GameObject go)
        {
            if (building || go.isAsset || go.destroyed)
            {
                return;
            }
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

        /// <summary>
        /// Brings one behaviour in line with its object's state: Awake once when first active, then
        /// OnEnable/OnDisable as enabled-and-active changes; coroutines stop when the object goes inactive.
        /// </summary>
        internal static void SyncComponent(MonoBehaviour mb)
        {
            if (mb is null || mb.destroyed || building)
            {
                return;
            }
            GameObject go = mb.gameObject;
            if (go.isAsset || go.destroyed || go.dying)
            {
                return;
            }
            if (!go.activeInHierarchy)
            {
                Kill(mb, false);
                if (mb.live)
                {
                    mb.live = false;
                    Message(mb, "OnDisable");
                }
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
            else if (!want && mb.live)
            {
                mb.live = false;
                Message(mb, "OnDisable");
            }
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, args), out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.ContainsGenericParameters);
            }
            methods[(type, name, args)] = found;
            return found;
        }

        internal static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name, 0);
            if (m != null)
            {
                Call(mb, m, null);
            }
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
                if (routine != null && m.ReturnType == typeof(IEnumerator))
                {
                    StartRoutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        /// <summary>
        /// Calls the named method on every behaviour of go (value, when given, goes to a one-parameter
        /// method); says whether any behaviour had it.
        /// </summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb is null || mb.destroyed)
                {
                    continue;
                }
                MethodInfo one = value == null ? null : Method(mb.GetType(), name, 1);
                if (one != null && one.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                {
                    found = true;
                    Call(mb, one, new[] { value });
                    continue;
                }
                MethodInfo none = Method(mb.GetType(), name, 0);
                if (none != null)
                {
                    found = true;
                    Call(mb, none, null);
                }
            }
            return found;
        }

        internal static void Fail(Exception e)
        {
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " " + where : ""));
        }

        // ---- destroying ----

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (inStep)
            {
                destroyQueue.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (!(go is null))
            {
                DestroyTree(go);
            }
            else if (!(component is null))
            {
                if (component is Transform)
                {
                    return;
                }
                MonoBehaviour mb = component as MonoBehaviour;
                if (!(mb is null))
                {
                    if (mb.live)
                    {
                        mb.live = false;
                        Message(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Message(mb, "OnDestroy");
                    }
                    Kill(mb, true);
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
            if (go.dying)
            {
                return;
            }
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree)
            {
                g.dying = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    if (mb.live)
                    {
                        mb.live = false;
                        Message(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    if (mb.awoken && !mb.destroyed)
                    {
                        Message(mb, "OnDestroy");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    Kill(c as MonoBehaviour, true);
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

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            routines.Add(co);
            co.Advance();
            return co;
        }

        /// <summary>
        /// Ends the coroutines of mb; with all false the Invokes (which outlive deactivation) are spared.
        /// </summary>
        internal static void Kill(MonoBehaviour mb, bool all)
        {
            if (mb is null)
            {
                return;
            }
            foreach (Coroutine co in routines)
            {
                if (ReferenceEquals(co.owner, mb) && (all || co.invoke == null))
                {
                    co.done = true;
                }
            }
        }

        internal static IEnumerator InvokeAfter(MonoBehaviour mb, MethodInfo m, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Call(mb, m, null);
        }

        internal static IEnumerator DestroyAfter(Object obj, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Destroy(obj);
        }

        // ---- instantiating ----

        /// <summary>
        /// Deep-copies the hierarchy of original, copies every component field (references into the copied
        /// hierarchy re-pointed at the copies), then wakes the copies unless a builder is running.
        /// </summary>
        internal static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject;
            if (source is null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source is null)
            {
                return original.Clone();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            GameObject copy = CloneTree(source, null, map, made);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = place ? position : source.transform.position;
            copy.transform.localRotation = place ? rotation : source.transform.rotation;
            Dictionary<object, object> visited = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (!(from is null) && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map, visited);
                }
            }
            foreach (GameObject g in made)
            {
                Sync(g);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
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
                if (!(c is Transform) && !c.destroyed)
                {
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            made.Add(go);
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, go.transform, map, made);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Dictionary<object, object> visited)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map, visited));
                }
            }
            Behaviour b = from as Behaviour;
            if (!(b is null))
            {
                ((Behaviour)to).on = b.on;
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, Dictionary<object, object> visited)
        {
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (!(o is null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : value;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            object done;
            if (visited.TryGetValue(value, out done))
            {
                return done;
            }
            Array array = value as Array;
            if (array != null && array.Rank == 1)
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
            Delegate d = value as Delegate;
            if (d != null)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    Object target = part.Target as Object;
                    Object copy;
                    if (!(target is null) && map.TryGetValue(target, out copy))
                    {
                        result = Delegate.Combine(result, Delegate.CreateDelegate(part.GetType(), copy, part.Method));
                    }
                    else
                    {
                        result = Delegate.Combine(result, part);
                    }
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

    /// <summary>
    /// Base of everything the engine owns; compares equal to null once destroyed.
    /// </summary>
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get
            {
                Component c = this as Component;
                return c is null ? objectName : c.gameObject.name;
            }
            set
            {
                Component c = this as Component;
                if (c is null)
                {
                    objectName = value;
                }
                else
                {
                    c.gameObject.name = value;
                }
            }
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null && other != null)
            {
                return false;
            }
            return Same(this, o);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        static bool Same(Object a, Object b)
        {
            if (a is null && b is null)
            {
                return true;
            }
            if (b is null)
            {
                return a.destroyed;
            }
            if (a is null)
            {
                return b.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Same(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Same(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            if (t <= 0f)
            {
                Engine.Destroy(obj);
            }
            else
            {
                Engine.StartRoutine(null, Engine.DestroyAfter(obj, t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (!(go is null))
            {
                go.kept = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Copy(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Copy(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Copy(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Copy(original, true, position, rotation);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.Visible())
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }

    /// <summary>
    /// An entity in a scene (or a prefab asset): a Transform, components, tag, layer and an active flag.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool kept;
        internal bool dying;
        readonly Transform trans;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            trans = (Transform)Attach(new Transform());
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (trans.parentT is null || trans.parentT.gameObject.activeInHierarchy); }
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        internal MonoBehaviour[] Behaviours()
        {
            return components.OfType<MonoBehaviour>().ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = Attach((Component)Activator.CreateInstance(componentType, true));
            Engine.SyncComponent(c as MonoBehaviour);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Engine.Tree(this))
            {
                if (includeInactive || g.activeInHierarchy)
                {
                    found.AddRange(g.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed || isAsset || !activeInHierarchy)
            {
                return;
            }
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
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
                if (i < 0 && (!name.StartsWith("/") || t is null))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Visible().Where(go => go.tag == tag).ToArray();
        }
    }

    /// <summary>
    /// Options of SendMessage: whether a message nobody receives is an error.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>
    /// A part attached to a GameObject; its lookups and messages go through that object.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public bool CompareTag(string tag)
        {
            return go.CompareTag(tag);
        }

        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            go.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            go.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    /// <summary>
    /// A component that can be switched on and off.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                on = value;
                Engine.SyncComponent(this as MonoBehaviour);
            }
        }
    }

    /// <summary>
    /// Base of game scripts: gets the engine's messages (Awake, OnEnable, Start, Update, LateUpdate,
    /// OnDisable, OnDestroy) and runs coroutines and Invokes.
    /// </summary>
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

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = value == null ? Engine.Method(GetType(), methodName, 0) : Engine.Method(GetType(), methodName, 1);
            if (m == null || m.ReturnType != typeof(IEnumerator))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Engine.Fail(e.InnerException);
                return null;
            }
            Coroutine co = StartCoroutine(routine);
            if (co != null)
            {
                co.methodName = methodName;
            }
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Engine.routines)
            {
                if (ReferenceEquals(co.owner, this) && co.invoke == null && co.methodName == methodName)
                {
                    co.done = true;
                }
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.routines)
            {
                if (ReferenceEquals(co.owner, this) && co.invoke == null && ReferenceEquals(co.root, routine))
                {
                    co.done = true;
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this))
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            Engine.Kill(this, false);
        }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Engine.Method(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.StartRoutine(this, Engine.InvokeAfter(this, m, time)).invoke = methodName;
        }

        public void CancelInvoke()
        {
            foreach (Coroutine co in Engine.routines)
            {
                if (ReferenceEquals(co.owner, this) && co.invoke != null)
                {
                    co.done = true;
                }
            }
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Coroutine co in Engine.routines)
            {
                if (ReferenceEquals(co.owner, this) && co.invoke == methodName)
                {
                    co.done = true;
                }
            }
        }
    }

    /// <summary>
    /// Position, rotation and scale of a GameObject and its place in the hierarchy. A child's world
    /// position is its parent's position plus its local position (parent rotation and scale do not move it).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT is null ? value : value - parentT.position; }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentT is null ? this : parentT.root; }
        }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT))
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (!(parentT is null))
            {
                parentT.children.Remove(this);
            }
            parentT = parent;
            if (!(parent is null))
            {
                parent.children.Add(this);
                if (parent.gameObject.isAsset)
                {
                    Engine.Asset(gameObject);
                }
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.SyncTree(gameObject);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// Base of the things a coroutine can yield.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal string invoke;
        internal bool done;
        internal int lastFrame;
        object wait;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (!(owner is null) && owner.destroyed)
            {
                done = true;
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Engine.time + 1e-4 >= resumeAt;
            }
            if (wait is Coroutine)
            {
                return ((Coroutine)wait).done;
            }
            if (wait is WWW)
            {
                return ((WWW)wait).isDone;
            }
            return true;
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
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                IEnumerator inner = top.Current as IEnumerator;
                if (inner != null)
                {
                    stack.Push(inner);
                    continue;
                }
                wait = top.Current;
                WaitForSeconds seconds = wait as WaitForSeconds;
                if (seconds != null)
                {
                    resumeAt = Engine.time + seconds.seconds;
                }
                return;
            }
            done = true;
        }
    }

    /// <summary>
    /// Yielded by a coroutine to wait that many seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Game time: the current step's delta, the time since the start and the fixed step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return (float)Engine.time; } }
    }

    /// <summary>
    /// Input as the host sets it: the mouse position and keys pressed for the next step.
    /// </summary>
    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void BeginStep()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void EndStep()
        {
            down.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Key codes (with the engine's numbers).
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    /// <summary>
    /// Screen size in pixels, set by the host.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// <summary>
    /// An orthographic camera: converts between screen pixels and world units from its position and size.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel, cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width / 2f, (position.y - cam.y) / UnitsPerPixel + Screen.height / 2f, position.z - cam.z);
        }
    }

    /// <summary>
    /// Physics queries over colliders of active objects (positions only; shapes are ignored).
    /// </summary>
    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (GameObject go in Engine.Visible())
            {
                if ((layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                float dx = go.transform.position.x - position.x;
                float dy = go.transform.position.y - position.y;
                if (dx * dx + dy * dy > radius * radius)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if (!(col is null) && !col.destroyed && col.enabled)
                    {
                        hits.Add(col);
                    }
                }
            }
            return hits.ToArray();
        }
    }

    /// <summary>
    /// Marks an object as something physics queries can hit.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A box-shaped collider.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    /// <summary>
    /// A sphere-shaped collider.
    /// </summary>
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    /// <summary>
    /// Layer names and masks; a new name gets the next free layer from 8 on.
    /// </summary>
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        int mask;

        static LayerMask()
        {
            Reset();
        }

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.mask = intVal;
            return m;
        }

        public static int NameToLayer(string layerName)
        {
            int layer = Array.IndexOf(names, layerName);
            if (layer >= 0)
            {
                return layer;
            }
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

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";
        }

        internal static void Reset()
        {
            Array.Clear(names, 0, names.Length);
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }
    }

    /// <summary>
    /// Draws an object; here only its switch and sorting values.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    /// <summary>
    /// Saved preferences, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save()
        {
        }
    }

    /// <summary>
    /// Loads by name: prefabs the host registered, text files under Resources/ beside the assembly, and
    /// blank placeholders for sounds and images.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            Object found;
            if (Engine.resources.TryGetValue(path, out found) && !found.destroyed)
            {
                if (type.IsInstanceOfType(found))
                {
                    return found;
                }
                GameObject go = found as GameObject;
                if (!(go is null) && typeof(Component).IsAssignableFrom(type))
                {
                    return go.GetComponent(type);
                }
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in new[] { ".txt", ".json" })
                {
                    string file = AppContext.BaseDirectory + "Resources/" + path + ext;
                    if (File.Exists(file))
                    {
                        TextAsset asset = new TextAsset(File.ReadAllText(file));
                        asset.name = Path.GetFileName(path);
                        return asset;
                    }
                }
            }
            if (type == typeof(AudioClip) || type == typeof(Texture2D) || type == typeof(Texture))
            {
                string key = (type == typeof(AudioClip) ? "audio:" : "texture:") + path;
                if (!Engine.placeholders.TryGetValue(key, out found))
                {
                    found = type == typeof(AudioClip) ? (Object)new AudioClip() : new Texture2D(2, 2);
                    found.name = path;
                    Engine.placeholders[key] = found;
                }
                return found;
            }
            return null;
        }
    }

    /// <summary>
    /// A text file loaded as an asset.
    /// </summary>
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text { get { return content; } }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(content); } }
    }

    /// <summary>
    /// Base of images.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// An image; holds the raw bytes it was loaded from.
    /// </summary>
    public class Texture2D : Texture
    {
        byte[] data = new byte[0];

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            this.data = data;
            return true;
        }

        public byte[] GetRawTextureData()
        {
            return data;
        }
    }

    /// <summary>
    /// A sound; the placeholders here are silent and zero seconds long.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>
    /// Plays clips; records each play and stop ("Audio: play NAME", "Audio: play NAME (loop)",
    /// "Audio: stop NAME").
    /// </summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        double playStart;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get { return playing && !(clip is null) && (loop || Engine.time < playStart + clip.length); }
        }

        public void Play()
        {
            if (clip is null)
            {
                return;
            }
            playing = true;
            playStart = Engine.time;
            Engine.Record("Audio: play " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Engine.Record("Audio: stop " + clip.name);
            }
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!(clip is null))
            {
                Engine.Record("Audio: play " + clip.name);
            }
        }
    }

    /// <summary>
    /// Device features of phones.
    /// </summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Engine.Record("Vibrate");
        }
    }

    /// <summary>
    /// A shader found by name; every name is taken to exist.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    /// <summary>
    /// The running application: scene loading (at the end of the step), quitting and opening links (both
    /// recorded).
    /// </summary>
    public static class Application
    {
        public static bool isQuitRequested { get; internal set; }

        public static void LoadLevel(string name)
        {
            Engine.pendingLoad = name;
        }

        public static void Quit()
        {
            isQuitRequested = true;
            Engine.Record("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Engine.Record("OpenURL " + url);
        }
    }

    /// <summary>
    /// The console: every line is recorded with a "Log: ", "Warning: " or "Error: " prefix.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Record("Log: " + Text(message));
        }

        public static void LogWarning(object message)
        {
            Engine.Record("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Engine.Record("Error: " + Text(message));
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    /// <summary>
    /// A web request, run at once and synchronously (10 s timeout): GET, or POST with a form.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null)
                {
                    request.Content = new FormUrlEncodedContent(form.fields);
                }
                using (HttpResponseMessage response = client.Send(request))
                {
                    MemoryStream body = new MemoryStream();
                    response.Content.ReadAsStream().CopyTo(body);
                    bytes = body.ToArray();
                    text = Encoding.UTF8.GetString(bytes);
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                if (error == null)
                {
                    t.LoadImage(bytes);
                }
                return t;
            }
        }
    }

    /// <summary>
    /// Fields of a POST request, sent url-encoded.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    /// <summary>
    /// Inspector heading over a field (no effect here).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    /// <summary>
    /// Hides a field from the inspector (no effect here).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Random numbers, seedable with InitState.
    /// </summary>
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        /// <summary>
        /// An int from min up to but not including max (min when max is not above it).
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)rng.NextDouble() * (max - min);
        }
    }

    /// <summary>
    /// Float math helpers.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Epsilon = float.Epsilon;
        public const float Infinity = float.PositiveInfinity;

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    /// <summary>
    /// A 2D vector.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

        public Vector2 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override bool Equals(object other)
        {
            return other is Vector2 && x == ((Vector2)other).x && y == ((Vector2)other).y;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")";
        }
    }

    /// <summary>
    /// A 3D vector or point.
    /// </summary>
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

        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

        public Vector3 normalized
        {
            get { return Normalize(this); }
        }

        public void Normalize()
        {
            this = Normalize(this);
        }

        public static Vector3 Normalize(Vector3 value)
        {
            float m = value.magnitude;
            return m > 1e-5f ? value / m : zero;
        }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 delta = target - current;
            float d = delta.magnitude;
            return d <= maxDistanceDelta || d == 0f ? target : current + delta / d * maxDistanceDelta;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other)
        {
            if (!(other is Vector3))
            {
                return false;
            }
            Vector3 v = (Vector3)other;
            return x == v.x && y == v.y && z == v.z;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        public override string ToString()
        {
            return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
        }
    }

    /// <summary>
    /// A rotation. Euler angles follow the engine's order (z, then x, then y) and read back in 0..360.
    /// </summary>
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

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
            Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
            Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
            Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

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
            set
            {
                this = Euler(value);
            }
        }

        static float Wrap(double radians)
        {
            double degrees = radians * 180.0 / Math.PI % 360.0;
            if (degrees < 0)
            {
                degrees += 360.0;
            }
            return degrees >= 359.99995 ? 0f : (float)degrees;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude < 1e-10f)
            {
                return identity;
            }
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-10f)
            {
                r = Vector3.Cross(Math.Abs(f.y) < 0.99f ? Vector3.up : Vector3.right, f);
            }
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

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(Dot(q, q));
            return m < 1e-10f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = Dot(q, q);
            return n < 1e-20f ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = Dot(a, b) < 0f ? -1f : 1f;
            return Normalize(new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t));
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
                return Lerp(a, b, t);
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

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }

        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public override bool Equals(object other)
        {
            if (!(other is Quaternion))
            {
                return false;
            }
            Quaternion q = (Quaternion)other;
            return x == q.x && y == q.y && z == q.z && w == q.w;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ", " + w.ToString("F1") + ")";
        }
    }

    /// <summary>
    /// A rectangle: x, y, width, height.
    /// </summary>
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

        public float xMin { get { return x; } }
        public float yMin { get { return y; } }
        public float xMax { get { return x + width; } }
        public float yMax { get { return y + height; } }

        public override string ToString()
        {
            return "(x:" + x.ToString("F2") + ", y:" + y.ToString("F2") + ", width:" + width.ToString("F2") + ", height:" + height.ToString("F2") + ")";
        }
    }

    /// <summary>
    /// An RGBA color with components from 0 to 1.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color grey { get { return gray; } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
        public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        public static bool operator ==(Color a, Color b) => a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
        public static bool operator !=(Color a, Color b) => !(a == b);

        public override bool Equals(object other)
        {
            return other is Color && this == (Color)other;
        }

        public override int GetHashCode()
        {
            return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")";
        }
    }
}
