// Stand-in for the UnityEngine core: objects, components, life cycle, coroutines, math and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";
        public virtual string name { get { return objName; } set { objName = value; } }
        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b) { return Dead(a) && Dead(b) || ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && Dead(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public int GetInstanceID() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return EngineHost.Clone(original, null, true); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return EngineHost.Clone(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return EngineHost.Clone(original, parent, worldPositionStays); }
        /// <summary>
        /// Rotation is ignored here and in the overload below, unlike Unity, which applies it to
        /// the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T c = EngineHost.Clone(original, null, true);
            EngineHost.GoOf(c).transform.position = position;
            return c;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T c = EngineHost.Clone(original, parent, true);
            EngineHost.GoOf(c).transform.position = position;
            return c;
        }
        public static void Destroy(Object obj, float t = 0f) { if (obj) EngineHost.destroyQueue.Add((obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { if (obj) EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { EngineHost.GoOf(target).transform.root.gameObject.keep = true; }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, keep, asset, blank;
        public string tag = "Untagged";
        public int layer;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Every object gets a RectTransform as its transform, whereas Unity gives a plain
            // Transform unless a UI component requires a RectTransform.
            components.Add(new RectTransform { go = this });
            EngineHost.roots.Add(this);
            foreach (Type t in types) AddComponent(t);
        }
        internal GameObject(string name, bool asAsset) { this.name = name; asset = asAsset; components.Add(new RectTransform { go = this }); if (!asAsset) EngineHost.roots.Add(this); }
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.par == null || transform.par.gameObject.activeInHierarchy); } }
        internal bool InScene { get { return !transform.root.gameObject.asset && !destroyed; } }
        public bool isStatic { get; set; }
        public void SetActive(bool value)
        {
            if (value == active) return;
            bool before = activeInHierarchy;
            active = value;
            if (InScene && before != activeInHierarchy) EngineHost.ActiveChanged(this, !before);
        }
        public bool CompareTag(string t) { return tag == t; }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        /// <summary>
        /// On an object marked blank, a missing component is handed to EngineHost.Lazy instead of
        /// giving null as Unity does.
        /// </summary>
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)) ?? (blank ? EngineHost.Lazy(this, t) : null); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return EngineHost.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, whereas Unity's default skips components on
            // inactive objects.
            for (Transform t = transform; t != null; t = t.par) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t);
            c.go = this;
            components.Add(c);
            if (InScene && activeInHierarchy && c is MonoBehaviour mb) EngineHost.Wake(mb);
            return c;
        }
        public static GameObject Find(string name)
        {
            foreach (GameObject r in EngineHost.roots.ToList())
                foreach (GameObject g in EngineHost.Tree(r))
                    if (g.activeInHierarchy && (g.name == name || EngineHost.PathOf(g).EndsWith("/" + name) || EngineHost.PathOf(g) == name)) return g;
            return null;
        }
        public void SendMessage(string method, object arg = null)
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) EngineHost.Call(mb, method, arg);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string method, object arg = null) { go.SendMessage(method, arg); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform par;
        [NonSerialized] internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;
        /// <summary>
        /// Reading parent of a blank child of a blank object named Content first calls
        /// EngineHost.RowFor; in Unity, reading parent has no side effect.
        /// </summary>
        public Transform parent { get { if (go.blank && par != null && par.go.blank && par.name == "Content") EngineHost.RowFor(this); return par; } set { SetParent(value, true); } }
        public Transform root { get { return par == null ? this : par.root; } }
        public int childCount { get { return kids.Count; } }
        /// <summary>
        /// Past the last child, a blank object creates children until the index exists: with two
        /// children and index 3, it adds Child2 and Child3. Unity throws for an index out of range.
        /// </summary>
        public Transform GetChild(int index)
        {
            while (go.blank && index >= kids.Count) EngineHost.BlankChild(this, "Child" + kids.Count);
            return kids[index];
        }
        public Vector3 lossyScale { get { return par == null ? localScale : Vector3.Scale(par.lossyScale, localScale); } }
        public Vector3 position
        {
            // Parents' rotations are ignored: world position is the parent's position plus the
            // local position scaled by the parent's lossy scale. For example, a parent at (10,0,0)
            // with scale 2 and a local position of (1,0,0) gives (12,0,0). Unity also rotates the
            // offset.
            get { return par == null ? localPosition : par.position + Vector3.Scale(par.lossyScale, localPosition); }
            set { localPosition = par == null ? value : Vector3.Unscale(value - par.position, par.lossyScale); }
        }
        /// <summary>
        /// World Euler angles equal the local ones, and rotation and localRotation below are
        /// separate values, linked neither to these angles nor to each other, unlike Unity.
        /// </summary>
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            bool before = go.activeInHierarchy, wasScene = go.InScene;
            if (par != null) par.kids.Remove(this); else EngineHost.roots.Remove(go);
            par = p;
            if (p != null) p.kids.Add(this); else if (!go.asset) EngineHost.roots.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                localScale = par == null ? scale : Vector3.Unscale(scale, par.lossyScale);
            }
            if (wasScene && go.InScene && before != go.activeInHierarchy) EngineHost.ActiveChanged(go, !before);
            else if (!wasScene && go.InScene && go.activeInHierarchy) EngineHost.ActiveChanged(go, true);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetSiblingIndex(int i)
        {
            // A root object is not reordered, and GetSiblingIndex gives 0 for it, whereas Unity
            // orders root objects in the scene too.
            List<Transform> l = par != null ? par.kids : null;
            if (l == null) return;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(i, l.Count)), this);
        }
        public int GetSiblingIndex() { return par == null ? 0 : par.kids.IndexOf(this); }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                // A blank object creates a missing child on demand, where Unity's Find gives null.
                Transform k = t.kids.FirstOrDefault(c => c.name == part) ?? (t.go.blank ? EngineHost.BlankChild(t, part).transform : null);
                if ((t = k) == null) return null;
            }
            return t;
        }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.par) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform k in kids.ToList()) k.SetParent(null); }
        public void Translate(Vector3 d) { localPosition += d; }
        public IEnumerator GetEnumerator() { return kids.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100), anchoredPosition, anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), offsetMin, offsetMax;
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        public void SetSizeWithCurrentAnchors(int axis, float size) { if (axis == 0) sizeDelta.x = size; else sizeDelta.y = size; }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour mb && go.InScene && go.activeInHierarchy && mb.awoken) EngineHost.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        public bool useGUILayout;
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
            return EngineHost.StartRoutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length > 0 ? new[] { value } : null), methodName);
        }
        public void StopCoroutine(string methodName) { EngineHost.routines.RemoveAll(r => r.owner == this && r.name == methodName); }
        public void StopCoroutine(Coroutine c) { EngineHost.routines.Remove(c); }
        public void StopCoroutine(IEnumerator e) { EngineHost.routines.RemoveAll(r => r.owner == this && r.stack.Contains(e)); }
        /// <summary>
        /// This also cancels Invoke and InvokeRepeating calls, since they run as coroutines here;
        /// in Unity, StopAllCoroutines leaves them running.
        /// </summary>
        public void StopAllCoroutines() { EngineHost.routines.RemoveAll(r => r.owner == this); }
        public void Invoke(string methodName, float time) { StartCoroutine(EngineHost.Later(this, methodName, time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeat) { StartCoroutine(EngineHost.Later(this, methodName, time, repeat)); }
        public void CancelInvoke() { EngineHost.routines.RemoveAll(r => r.owner == this && r.name == "~invoke"); }
        public void CancelInvoke(string methodName) { EngineHost.routines.RemoveAll(r => r.owner == this && r.name == "~invoke" && r.arg == methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;
        public WaitForSecondsRealtime(float time) { until = Time.time + time; }
        public override bool keepWaiting { get { return Time.time < until - 1e-4f; } }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction
    {
        Func<bool> f;
        public WaitUntil(Func<bool> predicate) { f = predicate; }
        public override bool keepWaiting { get { return !f(); } }
    }
    public class WaitWhile : CustomYieldInstruction
    {
        Func<bool> f;
        public WaitWhile(Func<bool> predicate) { f = predicate; }
        public override bool keepWaiting { get { return f(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name, arg;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish() { progress = 1; isDone = true; completed?.Invoke(this); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int a = 3, int b = 3) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    public static class Time
    {
        internal static int frames;
        public static float fixedDeltaTime = 1f / 30f;
        public static float timeScale = 1f;
        public static int frameCount { get { return frames; } }
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
        public static float unscaledDeltaTime { get { return fixedDeltaTime; } }
        /// <summary>
        /// Time is the frame count times fixedDeltaTime (1/30 s by default) and ignores timeScale,
        /// so 90 frames give 3.0 s, and unscaledTime, realtimeSinceStartup and timeSinceLevelLoad
        /// are all equal to it. In Unity, time is scaled and realtimeSinceStartup follows the wall
        /// clock.
        /// </summary>
        public static float time { get { return (float)(frames * (double)fixedDeltaTime); } }
        public static float unscaledTime { get { return time; } }
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string sa, pd;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string version = "1.0.0";
        public static string identifier = "com.game.city";
        public static string productName = "Game";
        public static SystemLanguage systemLanguage = SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = 30;
        public static bool runInBackground, isPlaying = true;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static string streamingAssetsPath
        {
            get
            {
                if (sa != null) return sa;
                sa = Environment.GetEnvironmentVariable("GAME_STREAMING_ASSETS");
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); sa == null && d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "StreamingAssets"))) sa = Path.Combine(d.FullName, "StreamingAssets");
                return sa;
            }
            set { sa = value; }
        }
        public static string persistentDataPath
        {
            get { return pd ?? (pd = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game_data")); }
            set { pd = value; }
        }
        public static string dataPath { get { return Path.GetDirectoryName(streamingAssetsPath); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static float dpi = 320;
        public static bool fullScreen = true;
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "stand-in-device";
        public static string deviceModel = "stand-in", operatingSystem = Environment.OSVersion.ToString();
        public static int systemMemorySize = 4096;
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.LogWriter?.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { LogError(e); }
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed " + message); }
    }

    /// <summary>
    /// Kept as a device keeps them: in one file of the write folder, read on the first use there and written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static string loadedFrom;
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static Dictionary<string, object> data
        {
            get
            {
                string file = FilePath;
                if (loadedFrom == file) return values;
                loadedFrom = file;
                values = !File.Exists(file) ? new Dictionary<string, object>() : System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                    .ToDictionary(p => p.Key, p => p.Value[0] == 'i' ? int.Parse(p.Value.Substring(1), CultureInfo.InvariantCulture) : p.Value[0] == 'f' ? float.Parse(p.Value.Substring(1), CultureInfo.InvariantCulture) : (object)p.Value.Substring(1));
                return values;
            }
        }
        static void Set(string key, object value) { data[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return data.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static void DeleteKey(string key) { data.Remove(key); Save(); }
        public static void DeleteAll() { data.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(data.ToDictionary(p => p.Key, p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public class Texture : Object { public int width = 100, height = 100; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Always reports success without decoding, so the size stays as constructed, unlike Unity,
        /// which decodes the image and resizes the texture.
        /// </summary>
        public bool LoadImage(byte[] data) { return true; }
        public void Apply() { }
    }
    public class RenderTexture : Texture { public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; } }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect = new Rect(0, 0, 100, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture ? texture.name : "" }; }
    }
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
        public void SetFloat(string n, float v) { } public void SetColor(string n, Color c) { }
    }
    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes { get; }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] data) { bytes = data; text = System.Text.Encoding.UTF8.GetString(data); }
    }
    public class AudioClip : Object { public float length = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute, playOnAwake = true, isPlaying;
        /// <summary>
        /// Play only sets isPlaying, which never turns false when a clip ends, and PlayOneShot
        /// plays nothing.
        /// </summary>
        public void Play() { isPlaying = true; } public void Stop() { isPlaying = false; } public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { }
    }

    public class Renderer : Component { public bool enabled = true; public Material material, sharedMaterial; public int sortingOrder; public string sortingLayerName = "Default"; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX, flipY; }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one, offset; }
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, fieldOfView = 60;
        /// <summary>
        /// Falls back to any active camera when none is tagged MainCamera, unlike Unity, which then
        /// gives null.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? FindObjectOfType<Camera>(); } }
        /// <summary>
        /// Both return the point unchanged instead of projecting it through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public sealed class Canvas : Behaviour
    {
        public int targetDisplay, sortingOrder;
        public bool overrideSorting;
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1;
        public static void ForceUpdateCanvases() { }
    }
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime, length, speed;
        public int fullPathHash, shortNameHash, nameHash;
        public bool loop;
        public bool IsName(string name) { return state == name || state != null && state.EndsWith("." + name); }
        public bool IsTag(string tag) { return false; }
    }
    public class RuntimeAnimatorController : Object { }
    public class Animator : Behaviour
    {
        [NonSerialized] internal string state = "";
        [NonSerialized] internal float start;
        [NonSerialized] internal Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        /// <summary>
        /// Uses string.GetHashCode, which differs from Unity's hash and, on .NET Core, changes
        /// between runs, so stored hashes do not carry over.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName;
            start = Time.time - (float.IsInfinity(normalizedTime) ? 0 : normalizedTime);
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Play(stateName, layer, normalizedTimeOffset); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0) { Play(stateName, layer, fixedTimeOffset); }
        /// <summary>
        /// Besides setting the parameter, this jumps straight to a state named after the trigger;
        /// Unity only sets the parameter for transitions to read.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; Play(name); }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }
        public void Rebind() { state = ""; start = Time.time; parameters.Clear(); }
        public void Update(float deltaTime) { start -= deltaTime; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Normalized time grows by speed per second and never wraps, because length is fixed
            // at 1; for example, 2 s after Play at speed 1.5 it is 3.0.
            return new AnimatorStateInfo { state = state, normalizedTime = (Time.time - start) * speed, length = 1, speed = speed, shortNameHash = StringToHash(state), fullPathHash = StringToHash(state), nameHash = StringToHash(state) };
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path, n = path.Substring(path.LastIndexOf('/') + 1);
            if (cache.TryGetValue(key, out Object o)) return o;
            if (type == typeof(TextAsset))
            {
                string dir = Application.streamingAssetsPath;
                // Text assets come from the streaming assets folder, trying the full path and then
                // the last path segment, each bare and then with .txt, .json and .bytes.
                string f = new[] { path, path + ".txt", path + ".json", path + ".bytes", n, n + ".txt", n + ".json", n + ".bytes" }
                    .Select(p => Path.Combine(dir, p)).FirstOrDefault(File.Exists);
                o = f == null ? null : new TextAsset(File.ReadAllBytes(f)) { name = n };
            }
            else if (type == typeof(GameObject) || type == typeof(Object)) o = EngineHost.Placeholder(n);
            else if (typeof(Component).IsAssignableFrom(type)) o = EngineHost.Placeholder(n).GetComponent(type);
            else if (type == typeof(Sprite)) o = new Sprite { name = n, texture = new Texture2D(100, 100) { name = n } };
            else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(100, 100) { name = n };
            else if (type == typeof(Material)) o = new Material((Shader)null) { name = n };
            else if (type == typeof(AudioClip)) o = new AudioClip { name = n };
            // Prefabs and components get a placeholder object, and sprites, textures, materials
            // and clips get an empty asset of that name, where Unity gives null for a missing
            // path. Any other type gives null, and every result, null included, is cached under
            // its type and path.
            return cache[key] = o;
        }
        /// <summary>
        /// Always empty, unlike Unity, which loads every matching asset in the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static void UnloadAsset(Object o) { }
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation a = new AsyncOperation(); a.Finish(); return a; }
    }
}
