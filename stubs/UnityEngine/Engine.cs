// Stand-in for the Unity player loop: it runs Awake, Start, Update and coroutines the way Unity
// does, moves rigidbodies, destroys objects at the end of the frame, loads the host's scene
// builders and copies objects for Instantiate. The host (example/) drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool loading;

        /// <summary>Exceptions that scripts threw; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static int FrameCount { get; private set; }

        // ---- the host's part ----

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>A prefab: an object that belongs to no scene until Instantiate copies it.</summary>
        public static GameObject Asset(string name) => new GameObject(name) { isAsset = true };

        public static void RegisterResource(string path, Object asset) => Resources.registered[path] = asset;

        public static void PressKey(KeyCode key) => Input.Press(key);

        public static void Tap(Vector3 screenPoint) => Input.Tap(screenPoint);

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            FrameCount++;
            Input.BeginFrame();
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.elapsed += Time.deltaTime;

            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (b.started || !Ready(b)) continue;
                    any = b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
                }
                if (!any) break;
            }

            // Only Update runs each frame. There is no FixedUpdate or LateUpdate pass, which Unity
            // calls on enabled scripts every fixed step and after all Update calls.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Ready(b)) Call(b, "Update");

            // Bodies move only by their velocity, with no gravity, drag or collision response.
            // Unity's Rigidbody falls under gravity by default and is stopped by colliders.
            foreach (Rigidbody body in FindAll<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;

            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                if (!Alive(co.owner)) co.done = true;
                else if (co.yieldFrame < FrameCount && Time.time + 1e-4f >= co.resumeAt) Step(co);
            }
            routines.RemoveAll(c => c.done);

            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
            {
                if (d.Value > Time.time + 1e-4f) continue;
                pendingDestroys.Remove(d);
                DestroyNow(d.Key);
            }

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Loads a scene at once: the old scene's objects go, but those kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out Action build))
                throw new InvalidOperationException("Scene '" + name + "' has no builder in the host");
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.transform.parent != null || go.persistent) continue;
                if (go.isAsset) RemoveTree(go);
                else DestroyNow(go);
            }
            SceneManager.active = new Scene(name);
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) AwakeTree(go);
            SceneManager.RaiseLoaded(SceneManager.active);
        }

        static void RemoveTree(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform) RemoveTree(child.gameObject);
        }

        // ---- what the stand-in objects call ----

        internal static void RequestScene(string name) => pendingScene = name;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(go, c);
            if (!loading && go.InWorld && go.activeInHierarchy) Awake(c);
            return c;
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (loading || !go.InWorld) return;
            if (go.activeInHierarchy) AwakeTree(go);
            else foreach (Coroutine co in routines) if (!Alive(co.owner)) co.done = true;
        }

        internal static IEnumerable<T> FindAll<T>()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.InWorld || !go.activeInHierarchy) continue;
                for (int j = 0; j < go.components.Count; j++)
                    if (go.components[j] is T found && !go.components[j].destroyed) yield return found;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
        }

        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
        }

        internal static void KeepAcrossScenes(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.Root.persistent = true;
        }

        // ---- life cycle ----

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in FindAll<MonoBehaviour>()) list.Add(b);
            return list;
        }

        static bool Ready(MonoBehaviour b) => b.awoken && b.enabled && Alive(b);

        static bool Alive(MonoBehaviour b) => b && b.gameObject.InWorld && b.gameObject.activeInHierarchy;

        static void AwakeTree(GameObject go)
        {
            if (!go.InWorld || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (!go.destroyed && !c.destroyed && !c.awoken) Awake(c);
            if (go.destroyed) return;
            foreach (Transform child in go.transform) AwakeTree(child.gameObject);
        }

        static void Awake(Component c)
        {
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
        }

        /// <summary>
        /// This lookup is used only for Awake, Start and Update. OnEnable, OnDisable, OnDestroy and
        /// collision messages, which Unity sends, never reach scripts here.
        /// </summary>
        static object Call(Component c, string name)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(c.GetType(), name)] = m;
            }
            try { return m?.Invoke(c, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; return; }
            co.yieldFrame = FrameCount;
            // Only WaitForSeconds delays a coroutine. Any other yielded value resumes it on the
            // next frame, including a nested IEnumerator, a Coroutine, WaitUntil or
            // WaitForEndOfFrame. Unity instead waits for the nested routine to finish or for the
            // condition to hold.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
        }

        static void Report(Exception e)
        {
            Errors.Add(e.ToString());
            Console.Error.WriteLine(e);
        }

        // ---- Instantiate: copies the hierarchy and each component's serialized fields ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                copy.name = source.name + "(Clone)";
                bool keepLocal = parent != null && !worldPositionStays;
                copy.transform.localPosition = keepLocal ? source.transform.localPosition : source.transform.position;
                copy.transform.localRotation = keepLocal ? source.transform.localRotation : source.transform.rotation;
                copy.transform.localScale = keepLocal ? source.transform.localScale : source.transform.lossyScale;
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                if (position != null) copy.transform.position = position.Value;
                if (rotation != null) copy.transform.rotation = rotation.Value;
            }
            finally { loading = wasLoading; }
            if (!loading) AwakeTree(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, active = source.active };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    // Fields are copied without checking whether their type can be serialized, and
                    // CloneValue deep-copies dictionaries, delegates and any class object. Unity's
                    // Instantiate does not copy fields of types it cannot serialize, such as
                    // Dictionary, plain delegates and classes without [Serializable].
                    if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(target, CloneValue(f.GetValue(source), map));
                }
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case Delegate d:
                    Delegate result = null;
                    foreach (Delegate single in d.GetInvocationList())
                        result = Delegate.Combine(result, single.Target != null && map.TryGetValue(single.Target, out object to)
                            ? Delegate.CreateDelegate(d.GetType(), to, single.Method) : single);
                    return result;
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CloneValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) listCopy.Add(CloneValue(item, map));
                    return listCopy;
                case IDictionary dict:
                    IDictionary dictCopy = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in dict) dictCopy[e.Key] = CloneValue(e.Value, map);
                    return dictCopy;
            }
            if (value.GetType().IsValueType) return value;
            object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
            for (Type t = value.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, CloneValue(f.GetValue(value), map));
            return copy;
        }
    }
}
