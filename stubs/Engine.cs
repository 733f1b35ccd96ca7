// Stand-in for the Unity engine (not rebuilt): objects, components, the frame loop with its messages,
// coroutines and scene loading, doing only what the game's scripts run on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        public string name;

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        /// <summary>Copies the whole hierarchy; references inside it point at the copies.</summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            bool loading = Host.loading;
            Host.loading = true;
            GameObject copy = source.CloneTree(map);
            Host.loading = loading;
            foreach (var pair in map)
                if (pair.Key is Component from) Serializer.CopyFields(from, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            if (worldPositionStays) copy.transform.position = source.transform.position;
            if (copy.activeInHierarchy && !loading) copy.Wake();
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is Component c && !(obj is Transform))
            {
                if (c.gameObject.activeInHierarchy) Host.Send(c, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            if (go.activeInHierarchy) go.Disable();
            go.transform.SetParent(null);
            go.MarkDestroyed();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Host.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string t) { return tag == t; }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            Serializer.FillDefaults(c);
            components.Add(c);
            Host.Register(c);
            if (activeInHierarchy && !Host.loading) Host.Wake(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool wasActive = activeInHierarchy;
            if (!value && wasActive) Disable();
            activeSelf = value;
            if (value && activeInHierarchy && !Host.loading) Wake();
        }

        internal void Wake()
        {
            foreach (Component c in components.ToArray())
                if (!destroyed) Host.Wake(c);
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf && !destroyed) child.gameObject.Wake();
        }

        internal void Disable()
        {
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) child.gameObject.Disable();
            foreach (Component c in components.ToArray()) Host.Send(c, "OnDisable");
            Host.StopCoroutines(this);
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform) child.gameObject.MarkDestroyed();
        }

        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
                map[c] = cc;
            }
            foreach (Transform child in transform)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string t) { return gameObject.tag == t; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { Vector3 p = position; SetParent(value); position = p; }
        }

        /// <summary>Keeps the local values, as Unity's SetParent(parent, false).</summary>
        internal void SetParent(Transform value)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = value;
            if (value != null) value.children.Add(this);
        }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 s = _parent.lossyScale, d = value - _parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    /// <summary>Copies and defaults the fields that Unity serialises: the public ones.</summary>
    static class Serializer
    {
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsInitOnly) yield return f;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void FillDefaults(object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null) continue;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t) || IsSerializableClass(t))
                {
                    object value = Activator.CreateInstance(t, true);
                    if (!IsList(t)) FillDefaults(value);
                    f.SetValue(target, value);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            if (value is Array a)
            {
                Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Map(a.GetValue(i), map), i);
                return r;
            }
            if (value != null && IsList(value.GetType()))
            {
                var r = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) r.Add(Map(item, map));
                return r;
            }
            if (value != null && IsSerializableClass(value.GetType()))
            {
                object r = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, r, map);
                return r;
            }
            return value;
        }
    }

    /// <summary>
    /// The engine's loop, which the start drives: scenes to load by build index, one frame at a time.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Component> receivers = new List<Component>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly string[] messages = { "Start", "Update", "FixedUpdate", "LateUpdate", "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };
        internal static bool loading;
        internal static int activeScene, pendingScene = -1;
        static float fixedTime;

        /// <summary>The scenes in build order, each a method that makes its root objects.</summary>
        public static List<Action> scenes = new List<Action>();
        public static bool quit;
        public static int frameCount;

        internal static MethodInfo Method(Type type, string message)
        {
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(Object); t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == message && candidate.GetParameters().Length == (message.StartsWith("OnTrigger") ? 1 : 0)) m = candidate;
                methods[(type, message)] = m;
            }
            return m;
        }

        internal static object Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null || c.destroyed) return null;
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        internal static void Register(Component c)
        {
            foreach (string message in messages)
                if (Method(c.GetType(), message) != null) { receivers.Add(c); return; }
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        static void Broadcast(string message)
        {
            foreach (Component c in receivers.ToArray())
                if (c.started && Live(c)) Send(c, message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (owner.isActiveAndEnabled && Resume(co)) coroutines.Add(co);
            return co;
        }

        static bool Resume(Coroutine co)
        {
            if (!co.routine.MoveNext()) return false;
            co.frame = frameCount;
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }

        internal static void StopCoroutines(GameObject go)
        {
            coroutines.RemoveAll(co => co.owner.gameObject == go || !co.owner.isActiveAndEnabled);
        }

        /// <summary>Destroys every object, kept ones too, and loads the scene afresh.</summary>
        public static void Start(int scene)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Object.Destroy(go);
            coroutines.Clear();
            Physics.pairs.Clear();
            Time.timeScale = 1;
            Time.time = Time.realtimeSinceStartup = fixedTime = 0;
            Input.keys.Clear();
            Input.last.Clear();
            quit = false;
            Load(scene);
        }

        static void Load(int scene)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) Object.Destroy(go);
            objects.RemoveAll(go => go.destroyed);
            int first = objects.Count;
            loading = true;
            scenes[scene]();
            loading = false;
            activeScene = scene;
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
                if (go.transform.parent == null && go.activeInHierarchy) go.Wake();
        }

        /// <summary>One frame of 1/60 s: Start, fixed steps with physics, Update, coroutines, LateUpdate.</summary>
        public static void Frame()
        {
            Time.deltaTime = Time.frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.frameTime;
            receivers.RemoveAll(c => c.destroyed);
            objects.RemoveAll(go => go.destroyed);
            foreach (Component c in receivers.ToArray())
            {
                if (c.started || !Live(c)) continue;
                c.started = true;
                if (Send(c, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.owner.isActiveAndEnabled) coroutines.Remove(co);
                else if (co.frame < frameCount && Time.time >= co.resumeAt && !Resume(co)) coroutines.Remove(co);
            }
            Broadcast("LateUpdate");
            Input.last = new HashSet<KeyCode>(Input.keys);
            frameCount++;
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                Load(scene);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
    }
}
