// The Unity player loop stand-in: live objects, the lifecycle messages, coroutines, Instantiate's copy,
// Destroy, scene loading and the frame (Start, FixedUpdate and physics, Update, coroutines, animators,
// LateUpdate, end-of-frame destroys and loads). Also Time, Input, Debug, Application, PlayerPrefs,
// Resources and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame is exactly 1/60 s here, unlike Unity's measured frame times, and
        /// realtimeSinceStartup advances by this step rather than by wall-clock time.
        /// </summary>
        const float FrameTime = 1f / 60f;
        internal static List<GameObject> live = new List<GameObject>();
        internal static bool loading, buildingAsset;
        internal static int frameCount;
        public static int loadCount;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> toDestroy = new List<Object>();
        static List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();
        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int pendingScene = -1;
        static float fixedTime;
        internal static Scene activeScene;
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool mouseUp, pointerOverUI;
        public static Vector3 mousePosition;
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // player/: registers a scene in build order, a prefab for Resources.Load, and builds prefab templates.
        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool outer = buildingAsset;
            buildingAsset = true;
            try { return build(); } finally { buildingAsset = outer; }
        }

        // Starts afresh on a scene: every object (kept ones too) is destroyed, time and input are reset.
        public static void Start(string scene)
        {
            foreach (var go in live.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            coroutines.Clear(); toDestroy.Clear(); delayed.Clear(); keys.Clear();
            Time.timeScale = 1f; Time.time = 0; Time.realtimeSinceStartup = 0; fixedTime = 0;
            Physics2D.contacts.Clear();
            Load(scenes.FindIndex(s => s.Key == scene));
            Frame();
        }

        public static void Run(float seconds)
        {
            for (int n = Mathf.RoundToInt(seconds / FrameTime); n > 0; n--) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var mb in Scripts()) if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (var mb in Scripts()) Call(mb, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            foreach (var mb in Scripts()) if (mb.started) Call(mb, "Update");
            foreach (var co in coroutines.ToArray()) if (!co.done && Ready(co)) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var anim in live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animator>().ToArray())
                if (anim.enabled && !anim.destroyed) anim.Tick(Time.deltaTime);
            foreach (var mb in Scripts()) if (mb.started) Call(mb, "LateUpdate");
            EndOfFrame();
        }

        static MonoBehaviour[] Scripts()
        {
            return live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(m => m.enabled && m.awoken).ToArray();
        }

        static void EndOfFrame()
        {
            mouseUp = false;
            foreach (var d in delayed.Where(d => Time.time >= d.Value).ToArray()) { delayed.Remove(d); toDestroy.Add(d.Key); }
            var now = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (var o in now) DestroyNow(o);
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; Load(s); }
        }

        internal static void LoadScene(int index) { pendingScene = index; }
        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

        static void Load(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene couldn't be loaded: " + index); return; }
            foreach (var go in live.ToArray()) if (go.transform.parent == null && !go.persistent) DestroyNow(go);
            activeScene = new Scene { name = scenes[index].Key, buildIndex = index };
            loadCount++;
            Console.WriteLine("scene: " + activeScene.name);
            int first = live.Count;
            loading = true;
            try { scenes[index].Value(); } finally { loading = false; }
            WakeAll(live.Skip(first).ToList());
        }

        static void WakeAll(List<GameObject> objects)
        {
            foreach (var go in objects)
                foreach (var c in go.components.ToArray())
                    if (go.activeInHierarchy) Wake(c);
        }

        internal static void Wake(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            FillNulls(mb, 0);
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (nowActive) { if (!mb.awoken) Wake(mb); else if (mb.enabled) Call(mb, "OnEnable"); }
                else { StopCoroutines(mb); if (mb.awoken && mb.enabled) Call(mb, "OnDisable"); }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            var mb = b as MonoBehaviour;
            if (mb == null) return;
            if (!mb.awoken) { if (value) Wake(mb); }
            else Call(mb, value ? "OnEnable" : "OnDisable");
        }

        internal static object Call(Component c, string method, params object[] args)
        {
            string key = c.GetType().FullName + "." + method + "/" + args.Length;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.WriteLine("exception: " + e.InnerException); return null; }
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner) co.stopped = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.stopped || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return false; }
            var w = co.wait as Func<bool>;
            return w == null || w();
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                bool more;
                try { more = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Console.WriteLine("exception: " + e); co.done = true; return; }
                if (co.stopped) { co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = co.stack.Peek().Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                int frame = frameCount;
                if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y).seconds; co.wait = (Func<bool>)(() => frameCount > frame && Time.time >= until); }
                else if (y is WaitForSecondsRealtime) { float until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).seconds; co.wait = (Func<bool>)(() => frameCount > frame && Time.realtimeSinceStartup >= until); }
                else if (y is Coroutine) { var other = (Coroutine)y; co.wait = (Func<bool>)(() => other.done); }
                else co.wait = (Func<bool>)(() => frameCount > frame);
                return;
            }
        }

        // Destroy
        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t <= 0f) toDestroy.Add(obj);
            else delayed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            if (go == null) { DestroyComponent((Component)obj, ((Component)obj).gameObject.activeInHierarchy); return; }
            bool active = go.activeInHierarchy;
            foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            live.Remove(go);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null && mb.awoken)
            {
                StopCoroutines(mb);
                if (active && mb.enabled) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            if (!(c is Transform)) c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        // Serialization: what Unity's inspector data guarantees and what Instantiate copies.
        static bool OwnType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        static bool SerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool own = OwnType(type);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (own || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
        }

        static object NewInstance(Type t)
        {
            return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void FillNulls(object obj, int depth)
        {
            // Nesting stops past depth 7, shallower than Unity's serialization limit of 10 levels.
            if (depth > 7 || OwnType(obj.GetType())) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) v = Activator.CreateInstance(t);
                    else if (SerializableClass(t)) v = NewInstance(t);
                    if (v != null) f.SetValue(obj, v);
                }
                if (v is IList && (t.IsArray ? SerializableClass(t.GetElementType()) : IsList(t) && SerializableClass(t.GetGenericArguments()[0])))
                {
                    var list = (IList)v;
                    Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null) list[i] = NewInstance(et);
                        FillNulls(list[i], depth + 1);
                    }
                }
                else if (v != null && (SerializableClass(t) || t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false) && !OwnType(t)))
                {
                    FillNulls(v, depth + 1);
                    if (t.IsValueType) f.SetValue(obj, v);
                }
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            bool wasLoading = loading;
            loading = true;
            GameObject root;
            try
            {
                root = CloneObject(src, map, created);
                root.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        foreach (var f in SerializedFields(pair.Key.GetType()))
                            f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map, 0));
                root.transform.localPosition = position ?? src.transform.position;
                root.transform.localRotation = rotation ?? src.transform.rotation;
                root.transform.localScale = src.transform.lossyScale;
            }
            finally { loading = wasLoading; }
            if (!loading && !buildingAsset) WakeAll(created);
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<GameObject> created)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            created.Add(go);
            go.tag = src.tag; go.layer = src.layer;
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = go.AddComponent(c.GetType());
                if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneObject(child.gameObject, map, created);
                cc.transform._parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || depth > 7) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsValueType || v is Delegate) return v;
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (!SerializableClass(t)) return null;
            var obj = NewInstance(t);
            foreach (var f in SerializedFields(t)) f.SetValue(obj, CopyValue(f.GetValue(v), map, depth + 1));
            return obj;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime, unscaledDeltaTime, time, realtimeSinceStartup;
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// Only three keys exist here, unlike Unity's full KeyCode set.
    /// </summary>
    public enum KeyCode { None, A, D }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
        /// <summary>
        /// Only button 0 can report a release here; Unity reports each mouse button.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    // Editor drawing: nothing is drawn.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// A fixed value here; in Unity it comes from the build's bundle identifier.
        /// </summary>
        public static string identifier = "com.stickman.ragdoll";
        /// <summary>
        /// Only prints the URL; Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
    }

    // Kept in a file: UNITY_PLAYERPREFS names it, else PlayerPrefs.txt beside the program.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                        foreach (var line in File.ReadAllLines(loadedFrom))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("i") ? int.Parse(v.Substring(1)) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
        }
        /// <summary>
        /// Every set rewrites the whole file at once, unlike Unity, which writes to disk on Save or
        /// on quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = "i" + value; Save(); }
        public static void SetString(string key, string value) { Values[key] = "s" + value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            // Newlines in values become spaces, since each entry is one tab-separated line; Unity
            // keeps them.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value.Replace("\n", " ")));
        }
    }

    public static class Resources
    {
        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (Engine.resources.TryGetValue(path, out asset)) return asset as T;
            // Besides registered assets, only WAV files load, as AudioClips; Unity loads any asset
            // type under a Resources folder.
            if (typeof(T) != typeof(AudioClip)) return null;
            string file = Path.Combine(Folder, path + ".wav");
            return File.Exists(file) ? AudioClip.FromWav(file) as T : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Folder, path);
            if (typeof(T) != typeof(AudioClip) || !Directory.Exists(dir)) return new T[0];
            // Only WAV files are listed, as AudioClips sorted by file path; Unity loads assets of
            // any type.
            return Directory.GetFiles(dir, "*.wav").OrderBy(f => f).Select(f => AudioClip.FromWav(f) as T).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(Engine.SceneIndex(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return Engine.activeScene; }
    }
}
