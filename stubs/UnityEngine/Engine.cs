// Stand-in for the Unity engine's player loop: the small driver a host (player/ or the tests) uses to run frames.
// Not Unity: it keeps the objects, sends the life-cycle messages in Unity's order, runs coroutines,
// invokes, destroys and scene loads (see README, stubs/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene's GameObjects in one static list and drives them one frame per Step. In each
    /// Step, time and input advance; Start, FixedUpdate, Update, due Invokes and LateUpdate are
    /// sent with coroutines stepped between them; then due destroys and any pending scene load are
    /// carried out. GameObject and Behaviour report new components, activation changes and enable
    /// changes here, and flags on each MonoBehaviour decide when Awake, OnEnable, OnDisable and
    /// OnDestroy are sent. The instantiating counter holds these messages back while Instantiate
    /// builds a clone, which then gets them in one pass.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int instantiating;
        static string pendingScene;

        /// <summary>Lines the game logged (Debug.Log and its kin) since the host last cleared them.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Exceptions the game's messages and coroutines threw; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>What the host builds when a scene of that name loads (scene files are not written).</summary>
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        /// <summary>Scene names in build order, for Scene.buildIndex.</summary>
        public static readonly List<string> BuildScenes = new List<string>();
        public static event Action<string> SceneLoaded;
        public static bool QuitRequested { get; internal set; }

        struct Invocation { public MonoBehaviour target; public string method; public float at; }

        /// <summary>Starts from a clean engine: every object is destroyed, time, input and settings go back to their start.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            pendingScene = null;
            Logs.Clear();
            Exceptions.Clear();
            SceneBuilders.Clear();
            BuildScenes.Clear();
            SceneLoaded = null;
            QuitRequested = false;
            Application.persistentDataPath = persistentDataPath;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            DisplaySettings.Reset();
            Random.InitState(0);
            SceneManagement.SceneManager.activeName = "";
        }

        /// <summary>Marks an object as an asset (a prefab): it stays out of the scene but can be instantiated.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            return go;
        }

        /// <summary>Runs one frame of deltaTime seconds (before Time.timeScale).</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame(deltaTime);
            foreach (var b in Behaviours()) if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per Step whatever deltaTime is, whereas Unity runs it
            // zero or more times a frame to keep pace with its fixed timestep.
            foreach (var b in Behaviours()) if (Live(b)) Call(b, "FixedUpdate");
            RunCoroutines(Phase.FixedUpdate);
            foreach (var b in Behaviours()) if (Live(b) && b.started) Call(b, "Update");
            RunCoroutines(Phase.Update);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time) continue;
                invokes.Remove(inv);
                if (inv.target) Call(inv.target, inv.method);
            }
            foreach (var b in Behaviours()) if (Live(b) && b.started) Call(b, "LateUpdate");
            RunCoroutines(Phase.EndOfFrame);
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.Value > Time.time) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
            if (pendingScene != null) LoadPendingScene();
            Input.EndFrame();
        }

        /// <summary>Runs frames of deltaTime seconds until the given scaled seconds (or, with time stopped, that many real seconds) have passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float t = 0f; t < seconds && !QuitRequested; t += deltaTime) Step(deltaTime);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy && !IsAsset(go))
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour m && !m.destroyed) list.Add(m);
            return list;
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour m && go.activeInHierarchy)
                        foreach (var co in m.coroutines.ToArray()) co.Step(phase);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed && !IsAsset(g)); }

        static bool IsAsset(GameObject go) { return go.transform.root.gameObject.isAsset; }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in AllObjects().ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in AllObjects())
                    if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
                    {
                        var t = go.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        // ---- life cycle ----

        internal static void ComponentAdded(Component c)
        {
            if (instantiating > 0 || !(c is MonoBehaviour m) || !c.gameObject.activeInHierarchy || IsAsset(c.gameObject)) return;
            Awake(m);
            if (m.enabled) Enable(m);
        }

        internal static void ActiveChanged(GameObject go, bool now)
        {
            if (instantiating > 0 || IsAsset(go)) return;
            Visit(go.transform, now);
        }

        static void Visit(Transform t, bool now)
        {
            var go = t.gameObject;
            if (!go.activeSelf || go.destroyed) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour m) || m.destroyed) continue;
                if (now)
                {
                    Awake(m);
                    if (m.enabled) Enable(m);
                }
                else
                {
                    if (m.onEnableSent) { m.onEnableSent = false; Call(m, "OnDisable"); }
                    m.StopAllCoroutines();
                }
            }
            foreach (var child in t.children.ToArray()) Visit(child, now);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || instantiating > 0 || !b.gameObject.activeInHierarchy || IsAsset(b.gameObject)) return;
            if (m.enabled) { Awake(m); Enable(m); }
            else if (m.onEnableSent) { m.onEnableSent = false; Call(m, "OnDisable"); }
        }

        static void Awake(MonoBehaviour m)
        {
            if (m.awoken) return;
            m.awoken = true;
            Call(m, "Awake");
        }

        static void Enable(MonoBehaviour m)
        {
            if (m.onEnableSent || !m.awoken || m.destroyed || !m.enabled || !m.gameObject.activeInHierarchy) return;
            m.onEnableSent = true;
            Call(m, "OnEnable");
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + time });
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var mi)) return mi;
            for (Type t = type; t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(type, name)] = mi;
            return mi;
        }

        /// <summary>Calls a message on one component by name, private or public, as Unity does; returns false when it has none.</summary>
        public static bool Call(Component target, string name, object value = null)
        {
            var mi = Method(target.GetType(), name);
            if (mi == null) return false;
            try
            {
                object[] args = mi.GetParameters().Length == 1 ? new[] { value } : null;
                object result = mi.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static void Send(GameObject go, string name, object value)
        {
            // A name that no component has is skipped silently, whereas Unity's SendMessage by
            // default (RequireReceiver) logs an error.
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call(c, name, value);
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Logs.Add("Exception: " + e);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
                go.destroyed = true;
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m)
            {
                if (active && m.onEnableSent) { m.onEnableSent = false; Call(m, "OnDisable"); }
                m.StopAllCoroutines();
                if (m.awoken) Call(m, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Action<Transform> place)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), new Dictionary<Object, Object>());
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            instantiating++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                clone.name = source.name + "(Clone)";
                place?.Invoke(clone.transform);
            }
            finally { instantiating--; }
            if (clone.activeInHierarchy) Visit(clone.transform, true);
            return original is GameObject ? (Object)clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActive(source.activeSelf);
            map[source] = go;
            var t = go.transform;
            if (source.transform is RectTransform) t = (Transform)go.AddComponentInternal(typeof(RectTransform));
            map[source.transform] = t;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed)
                    map[c] = go.AddComponentInternal(c.GetType());
            foreach (var child in source.transform.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            // Every instance field declared below the engine base classes is copied, private and
            // non-serialized ones and dictionaries included, with only readonly reference fields
            // left out. Unity's Instantiate copies serialized data only, so there such a field
            // keeps its initializer value.
            for (Type t = type; t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly || f.FieldType.IsValueType) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = e.Value;
                return copy;
            }
            return value;
        }

        // ---- scenes ----

        internal static void LoadScene(string name) { pendingScene = name; }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
            invokes.RemoveAll(i => !i.target);
            pendingDestroy.RemoveAll(p => !p.Key);
            SceneManagement.SceneManager.activeName = name;
            Logs.Add("Scene loaded: " + name);
            if (SceneBuilders.TryGetValue(name, out var build)) build();
            SceneLoaded?.Invoke(name);
        }
    }
}
