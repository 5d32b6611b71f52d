// Stand-in for the Unity engine's object model: objects, components, the script life cycle,
// coroutines, Invoke and scene loading. Just enough engine for the game's scripts to run as Unity
// runs them; no rendering, physics or audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }
        internal virtual bool IsDestroyed => destroyed;

        // A destroyed object compares equal to null and converts to false, as in Unity.
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.IsDestroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be copied here, and a component passed in fails the cast, where
        /// Unity copies the component's whole object. The copy also gets identity rotation, where
        /// Unity keeps the original's rotation.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, ((GameObject)(Object)original).transform.position, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = (GameObject)(Object)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            // Only the object's own components are copied here. Child objects are not copied, and
            // copied fields still point at the original's objects instead of being remapped to the
            // copy as in Unity. The copy is also active even when the original is not, unlike in
            // Unity.
            foreach (var c in source.components.Where(c => c is not Transform))
                copy.Attach(((Component)c.MemberwiseClone()).ForCopy());
            Engine.Refresh(copy);
            return (T)(Object)copy;
        }

        /// <summary>
        /// The object goes at once here, not after the frame as in Unity, and a component passed in
        /// is ignored, where Unity removes it.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject go && !go.destroyed) Engine.Destroy(go);
        }

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Loaded.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.all.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                if (transform != null) { t.parent = transform.parent; transform.parent = null; components.Remove(transform); }
                transform = t;
            }
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Loaded.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>Calls the named method, private ones too, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = Engine.Method(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDestroyed => gameObject == null;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        internal virtual Component ForCopy() => this;
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool live;
        public bool enabled
        {
            get => _enabled;
            set { _enabled = value; Engine.Refresh(gameObject, false); }
        }
        internal override Component ForCopy() { live = false; return this; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<(IEnumerator routine, Func<bool> ready)> routines = new();
        internal List<(string method, double at, float rate)> invokes = new();

        internal override Component ForCopy()
        {
            awoken = started = false;
            routines = new();
            invokes = new();
            return base.ForCopy();
        }

        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// The routine starts here even on an inactive object, where Unity logs an error and does
        /// not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var entry = (routine, (Func<bool>)(() => true));
            if (Engine.Step(ref entry)) routines.Add(entry);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (Engine.Method(GetType(), methodName) == null)
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else
                invokes.Add((methodName, Time.time + time, repeatRate));
        }
    }

    public class Coroutine { }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// The engine's loop and scene loading. The public members are the host's part: what Unity's
    /// player does around the scripts (register scenes, run frames, press keys, list objects).
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> all = new();
        static readonly Dictionary<string, (int index, Action build)> scenes = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static readonly List<AsyncOperation> pendingOps = new();
        static string pendingScene;
        static bool loading;
        internal static readonly HashSet<KeyCode> keys = new();

        public static string LoadedScene { get; private set; }
        public static int LoadedIndex { get; private set; }
        /// <summary>Host: how many scene loads there have been.</summary>
        public static int Loads { get; private set; }

        /// <summary>Host: the objects of the loaded scene, hidden ones too.</summary>
        public static IEnumerable<GameObject> Loaded => all.ToArray();

        /// <summary>Host: the builder that makes a scene's objects, as a scene file would.</summary>
        public static void RegisterScene(string name, int index, Action build) => scenes[name] = (index, build);

        /// <summary>Host: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);

        /// <summary>Host: destroys every object, kept ones too, and starts time again.</summary>
        public static void Reset()
        {
            // Scripts that are switched off may start tweens, and with them a new ticker object.
            while (all.Any()) foreach (var g in Loaded) Destroy(g);
            pendingScene = null;
            Time.timeScale = 1;
            Time.time = Time.realtimeSinceStartup = 0;
            Application.quitting = false;
        }

        internal static void Load(string name, AsyncOperation op = null)
        {
            pendingScene = name;
            if (op != null) pendingOps.Add(op);
        }

        internal static string SceneName(int index) => scenes.First(s => s.Value.index == index).Key;

        /// <summary>Host: one frame of the given real length.</summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            // Scripts switched on by a Start start in the same frame.
            for (var waiting = Live(); waiting.Any(b => !b.started); waiting = Live())
                foreach (var b in waiting) if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
            // Only Update runs each frame here; FixedUpdate and LateUpdate, which Unity also
            // calls, are never called.
            foreach (var b in Live()) if (b.live && b.started) Call(b, "Update");
            foreach (var b in Live())
            {
                for (int i = 0; i < b.routines.Count; i++)
                {
                    var entry = b.routines[i];
                    if (!entry.ready()) continue;
                    if (Step(ref entry)) b.routines[i] = entry; else b.routines.RemoveAt(i--);
                }
            }
            foreach (var b in Loaded.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
            {
                foreach (var inv in b.invokes.ToArray())
                {
                    if (b.gameObject == null || Time.time < inv.at) continue;
                    b.invokes.Remove(inv);
                    if (inv.rate > 0) b.invokes.Add((inv.method, inv.at + inv.rate, inv.rate));
                    Call(b, inv.method);
                }
            }
            keys.Clear();
            if (pendingScene != null) LoadNow();
        }

        static MonoBehaviour[] Live() => Loaded.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.live).ToArray();

        static void LoadNow()
        {
            var (index, build) = scenes[pendingScene];
            LoadedScene = pendingScene;
            LoadedIndex = index;
            Loads++;
            pendingScene = null;
            foreach (var g in Loaded.Where(g => !g.keep)) Destroy(g);
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (var g in Loaded.Where(g => g.transform.parent == null)) Refresh(g);
            foreach (var op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }

        /// <summary>Moves a routine past its next yield; false when it has ended.</summary>
        internal static bool Step(ref (IEnumerator routine, Func<bool> ready) entry)
        {
            if (!entry.routine.MoveNext()) return false;
            switch (entry.routine.Current)
            {
                case WaitForSeconds w: var at = Time.time + w.seconds; entry.ready = () => Time.time >= at; break;
                case WaitForSecondsRealtime r: var real = Time.realtimeSinceStartup + r.seconds; entry.ready = () => Time.realtimeSinceStartup >= real; break;
                case AsyncOperation op: entry.ready = () => op.isDone; break;
                default: entry.ready = () => true; break;
            }
            return true;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour b, string name) => Method(b.GetType(), name)?.Invoke(b, null);

        /// <summary>
        /// Brings each script of the object, and of the objects below it, in line with whether it is
        /// active and enabled: Awake once, then OnEnable or OnDisable as that changes.
        /// </summary>
        internal static void Refresh(GameObject go, bool children = true)
        {
            if (loading || go == null) return;
            bool active = go.activeInHierarchy;
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                var mb = b as MonoBehaviour;
                if (active && mb != null && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                bool want = active && b.enabled;
                if (want == b.live) continue;
                b.live = want;
                if (mb == null) continue;
                Call(mb, want ? "OnEnable" : "OnDisable");
                if (!go.activeInHierarchy) mb.routines.Clear();
            }
            if (children)
                foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Destroy(GameObject go)
        {
            go.SetActive(false);
            foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray()) Call(b, "OnDestroy");
            go.destroyed = true;
            go.transform.parent = null;
            all.Remove(go);
        }
    }
}
