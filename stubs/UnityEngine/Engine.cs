// Stand-in for the game engine's player loop (not an engine class): the engine is not here, so
// this holds the scene, wakes objects (Awake, OnEnable), runs the frame (Start, Update, coroutines,
// Invoke, LateUpdate, OnGUI, end-of-frame Destroy), clones prefabs and loads levels through the
// host. The host program and the tests drive it with Step.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> pendingWake = new List<GameObject>();
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;
        static string pendingLevel;

        class Invocation { public MonoBehaviour target; public string method; public float at; }

        /// <summary>Raised once a frame on the main loop, before the behaviours' Update.</summary>
        public static event Action Frame;
        /// <summary>Builds the scene of that name; Application.LoadLevel asks it.</summary>
        public static Action<string> LoadScene;
        public static bool QuitRequested;
        public static string LoadedLevel = "";

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

        /// <summary>An object by name or path "A/B/C" (a leading "/" anchors it at a root), inactive ones too if asked.</summary>
        internal static GameObject FindPath(string path, bool includeInactive)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject go in SceneObjects())
            {
                if (go.name != parts[parts.Length - 1] || !(includeInactive || go.activeInHierarchy)) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!path.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        /// <summary>The host's lookup: an object by name or path, active or not.</summary>
        public static GameObject FindAny(string path) { return FindPath(path, true); }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building > 0) pendingWake.Add(go);
        }

        /// <summary>Runs build with waking deferred, then wakes every object it made.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) WakePending();
        }

        static void WakePending()
        {
            while (pendingWake.Count > 0)
            {
                GameObject[] batch = pendingWake.ToArray();
                pendingWake.Clear();
                foreach (GameObject go in batch)
                    if (!go.destroyed && !go.isAsset && go.activeInHierarchy) WakeObject(go);
            }
        }

        /// <summary>A new object that is an asset (a prefab): never woken, not found by Find.</summary>
        public static GameObject Asset(string name)
        {
            var go = new GameObject(name);
            go.assetFlag = true;
            return go;
        }

        public static void RegisterPrefab(string resourcePath, Object asset) { prefabs[resourcePath] = asset; }
        internal static Object Prefab(string path) { prefabs.TryGetValue(path, out Object o); return o; }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
                    if (mb.enabled && !mb.enabledCalled && go.activeInHierarchy && !mb.destroyed) { mb.enabledCalled = true; Call(mb, "OnEnable", null); }
                }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable", null);
        }

        internal static void ComponentAdded(Component c)
        {
            if (building > 0) { if (!pendingWake.Contains(c.gameObject)) pendingWake.Add(c.gameObject); return; }
            if (!c.gameObject.isAsset && c.gameObject.activeInHierarchy) WakeObject(c.gameObject);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.Children())
                foreach (GameObject g in Subtree(t.gameObject)) yield return g;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            HierarchyChanged(go, was);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || go.isAsset) return;
            if (now)
            {
                if (building > 0) { pendingWake.AddRange(Subtree(go)); return; }
                foreach (GameObject g in Subtree(go).ToArray()) if (g.activeInHierarchy) WakeObject(g);
            }
            else
                foreach (GameObject g in Subtree(go).ToArray())
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            Disable(mb);
                            mb.StopAllCoroutines();
                        }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || building > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) { mb.enabledCalled = true; Call(mb, "OnEnable", null); }
            else Disable(mb);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[key] = m;
        }

        /// <summary>Calls a method by name as SendMessage does; a coroutine method starts as a coroutine.</summary>
        internal static bool Call(Component target, string name, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] pass = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? Convert(args[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            object result;
            try { result = m.Invoke(target, pass); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            // Any method called this way that returns an IEnumerator, Awake and Update included,
            // is started as a coroutine here, while Unity runs only some messages, such as Start,
            // as coroutines and reports an error for Update.
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt32(value));
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>Runs an action on the main loop at the start of the next frame (from any thread).</summary>
        public static void Post(Action action) { posted.Enqueue(action); }

        public static Type FindType(string name)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            return assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                ?? assemblies.Where(a => a.GetName().Name == "UnityEngine").SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray())
                .OfType<MonoBehaviour>().Where(mb => !mb.destroyed && mb.awoken).ToArray();
        }

        /// <summary>One frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            while (posted.TryDequeue(out Action a)) Run(a);
            Run(() => Frame?.Invoke());
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.enabled && !mb.started && Alive(mb)) { mb.started = true; Call(mb, "Start", null); }
            foreach (MonoBehaviour mb in LiveBehaviours()) if (mb.started && mb.enabled && Alive(mb)) Call(mb, "Update", null);
            foreach (MonoBehaviour mb in LiveBehaviours())
                foreach (Coroutine co in mb.coroutines.ToArray()) if (Alive(mb)) Run(co.Advance);
            foreach (MonoBehaviour mb in LiveBehaviours()) mb.coroutines.RemoveAll(c => c.done);
            foreach (Invocation inv in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(inv);
                if (Alive(inv.target)) Call(inv.target, inv.method, null);
            }
            foreach (MonoBehaviour mb in LiveBehaviours()) if (mb.started && mb.enabled && Alive(mb)) Call(mb, "LateUpdate", null);
            GUI.BeginFrame();
            foreach (MonoBehaviour mb in LiveBehaviours()) if (mb.started && mb.enabled && Alive(mb)) Call(mb, "OnGUI", null);
            GUI.EndFrame();
            Object[] due = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in due) DestroyNow(o);
            Input.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
                LoadedLevel = level;
                if (LoadScene != null) Build(() => LoadScene(level));
            }
        }

        static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

        static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void LoadLevel(string name) { pendingLevel = name; }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + delay });
        }

        /// <summary>Destroy: the object goes at the end of the frame.</summary>
        internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Subtree(go).Reverse().ToArray())
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.target == mb);
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        /// <summary>Instantiate: clones the hierarchy and its components' serialized fields, points
        /// references inside the original at their clones, names the root Name(Clone), then wakes it.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(() =>
            {
                copy = CloneObject(source, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
                copy.name = source.name + "(Clone)";
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.Children())
                CloneObject(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly;
                    if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (TryCopyValue(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
                }
        }

        static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            // A null field stays null in the clone here, while Unity's serializer fills a null
            // field of a serializable class with a new instance when it clones.
            if (value == null || value is string || type.IsPrimitive || type.IsEnum) return true;
            if (value is Object o) { if (map.TryGetValue(o, out Object mapped)) copy = mapped; return true; }
            if (value is Array array)
            {
                Type element = type.GetElementType() ?? typeof(object);
                Array result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) { TryCopyValue(array.GetValue(i), element, map, out object v); result.SetValue(v, i); }
                copy = result;
                return true;
            }
            if (value is IList list && type.IsGenericType)
            {
                Type element = type.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(type);
                foreach (object item in list) { TryCopyValue(item, element, map, out object v); result.Add(v); }
                copy = result;
                return true;
            }
            // Any struct is copied whole here, private fields included, while Unity copies only
            // the serialized fields of a serializable struct and leaves other struct fields at
            // their defaults.
            if (type.IsValueType) return true;
            if (!type.IsSerializable) return false;
            copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, value.GetType(), map);
            return true;
        }

        /// <summary>Drops every object, prefab, pending call and the clock (tests call it between tests).</summary>
        public static void Reset()
        {
            NetworkPeer.CloseAll();
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            pendingWake.Clear();
            prefabs.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            while (posted.TryDequeue(out _)) { }
            Frame = null;
            LoadScene = null;
            pendingLevel = null;
            QuitRequested = false;
            LoadedLevel = "";
            building = 0;
            Time.Reset();
            PlayerPrefs.Reload();
            GUI.Reset();
        }
    }
}
