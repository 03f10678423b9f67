// Stand-in for the Unity player loop: scene objects, life cycle calls, coroutines, scene loading, placeholders and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs a frame loop over a tree of GameObjects: each Step applies a queued scene switch, calls
    /// Start, Update and LateUpdate by reflection on live behaviours, resumes coroutines kept as
    /// stacks of enumerators, and then carries out due queued destroys. Activation, destroy and
    /// clone paths share the roots, routines and destroy queue, and Reset clears them together with
    /// the cached method lookups' neighbours in Time, Resources and PlayerPrefs between runs. Find,
    /// Click and Show treat the tree as a UI to query, tap and print, counting only objects not
    /// hidden by an inactive parent or a zero-alpha CanvasGroup. Placeholder builds an object for a
    /// named MonoBehaviour and fills its serialized Object fields with blank children, recursing up
    /// to depth 3 for non-engine types. Clone copies a tree, then copies serialized fields through
    /// a map so references inside the copied tree point at the new objects.
    /// </summary>
    public static class EngineHost
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int sceneIndex;
        static (int index, AsyncOperation op)? pendingScene;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();
        public static bool QuitRequested;
        public static TextWriter LogWriter = Console.Out;

        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            roots.Clear(); destroyQueue.Clear(); routines.Clear();
            pendingScene = null; sceneIndex = 0; QuitRequested = false;
            Time.frames = 0; Time.timeScale = 1;
            Resources.cache.Clear(); PlayerPrefs.loadedFrom = null;
        }

        public static void Step()
        {
            Time.frames++;
            if (pendingScene is (int index, AsyncOperation op))
            {
                if (!op.allowSceneActivation) op.progress = 0.9f;
                else
                {
                    pendingScene = null;
                    foreach (GameObject g in roots.Where(r => !r.keep).ToList()) DestroyNow(g);
                    sceneIndex = index;
                    if (SceneBuilders.TryGetValue(index, out Action build)) build();
                    op.Finish();
                }
            }
            // Only Start, Update and LateUpdate are driven here; unlike Unity, FixedUpdate is
            // never called.
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live.Where(m => !m.started)) if (Alive(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in live) if (Alive(mb)) Call(mb, "Update");
            foreach (MonoBehaviour mb in live) if (Alive(mb)) Call(mb, "LateUpdate");
            // Coroutines resume after LateUpdate here, whereas Unity resumes yield null and
            // WaitForSeconds coroutines after Update and before LateUpdate.
            foreach (Coroutine r in routines.ToList())
                if (routines.Contains(r) && Ready(r)) Advance(r);
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time + 1e-4f).ToList())
            {
                destroyQueue.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = Mathf.CeilToInt(seconds / Time.fixedDeltaTime - 1e-3f); i > 0 && !QuitRequested; i--) Step();
        }

        /// <summary>
        /// The shown objects whose path is NAME or ends in /NAME, in show order; NAME#K keeps the K-th of them.
        /// </summary>
        public static List<GameObject> Find(string name)
        {
            string[] parts = name.Split('#');
            List<GameObject> found = AllObjects().Where(g => Shown(g) && ("/" + PathOf(g)).EndsWith("/" + parts[0])).ToList();
            return parts.Length > 1 ? found.Skip(int.Parse(parts[1]) - 1).Take(1).ToList() : found;
        }

        /// <summary>
        /// A tap: the first found object with an enabled, interactable Button clicks it, or with a Toggle flips it.
        /// </summary>
        public static bool Click(string name)
        {
            Selectable s = Find(name).SelectMany(g => g.components.OfType<Selectable>()).FirstOrDefault(x => (x is Button || x is Toggle) && x.enabled && x.IsInteractable());
            if (s is Button b) b.onClick.Invoke();
            else if (s is Toggle t) t.isOn = !t.isOn;
            return s != null;
        }

        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject g in AllObjects().Where(Shown))
            {
                sb.Append(new string(' ', 2 * (PathOf(g).Count(ch => ch == '/')))).Append(g.name);
                if (g.components.OfType<Button>().Any()) sb.Append(" [Button]");
                Toggle toggle = g.components.OfType<Toggle>().FirstOrDefault();
                if (toggle != null) sb.Append(toggle.isOn ? " [Toggle on]" : " [Toggle off]");
                Image image = g.components.OfType<Image>().FirstOrDefault();
                if (image != null && image.fillAmount < 1) sb.Append(" fill ").Append(image.fillAmount.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture));
                Text t = g.components.OfType<Text>().FirstOrDefault();
                if (t != null && t.enabled && t.text != "") sb.Append(": ").Append(t.text.Replace("\n", " "));
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Active and not faded out by an enabled CanvasGroup with alpha 0 on it or above it.
        /// </summary>
        static bool Shown(GameObject g)
        {
            if (!g.activeInHierarchy) return false;
            for (Transform t = g.transform; t != null; t = t.par)
                if (t.GetComponents<CanvasGroup>().Any(c => c.enabled && c.alpha <= 0)) return false;
            return true;
        }

        static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }
        static List<MonoBehaviour> Live()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(m => m.enabled && m.awoken).ToList();
        }

        internal static IEnumerable<GameObject> AllObjects() { return roots.ToList().SelectMany(Tree).ToList(); }
        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform k in g.transform.kids.ToList()) foreach (GameObject c in Tree(k.gameObject)) yield return c;
        }
        static IEnumerable<GameObject> ActiveTree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.kids.ToList().Where(k => k.gameObject.active).SelectMany(k => ActiveTree(k.gameObject)));
        }
        internal static string PathOf(GameObject g) { return g.transform.par == null ? g.name : PathOf(g.transform.par.gameObject) + "/" + g.name; }
        internal static GameObject GoOf(Object o) { return o as GameObject ?? (o as Component)?.gameObject; }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (GameObject o in ActiveTree(g).ToList())
                foreach (MonoBehaviour mb in o.GetComponents<MonoBehaviour>())
                {
                    if (nowActive && !o.activeInHierarchy) break;
                    if (nowActive && !mb.awoken) Wake(mb);
                    else if (mb.awoken && mb.enabled) Call(mb, nowActive ? "OnEnable" : "OnDisable");
                    if (!nowActive) routines.RemoveAll(r => r.owner == mb);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject g = obj as GameObject;
            List<Component> comps = g != null ? Tree(g).SelectMany(o => o.components).ToList() : new List<Component> { (Component)obj };
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                routines.RemoveAll(r => r.owner == c);
            }
            if (g != null)
            {
                foreach (GameObject o in Tree(g).ToList()) o.destroyed = true;
                if (g.transform.par != null) g.transform.par.kids.Remove(g.transform); else roots.Remove(g);
            }
            else if (!(obj is Transform)) ((Component)obj).gameObject.components.Remove((Component)obj);
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType) m = b.GetMethods(All).FirstOrDefault(x => x.Name == name);
            return methods[(t, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string method, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, m.GetParameters().Length > 0 ? new[] { arg } : null);
                if (r is IEnumerator e) StartRoutine(mb, e, method);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        class Invoker : IEnumerator
        {
            internal string method;
            internal IEnumerator inner;
            public object Current { get { return inner.Current; } }
            public bool MoveNext() { return inner.MoveNext(); }
            public void Reset() { }
        }

        internal static IEnumerator Later(MonoBehaviour mb, string method, float time, float repeat)
        {
            return new Invoker { method = method, inner = LaterLoop(mb, method, time, repeat) };
        }
        static IEnumerator LaterLoop(MonoBehaviour mb, string method, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Call(mb, method);
                if (repeat < 0) yield break;
                yield return new WaitForSeconds(repeat);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
        {
            Invoker iv = e as Invoker;
            Coroutine r = new Coroutine { owner = owner, name = iv != null ? "~invoke" : name, arg = iv?.method };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            return r;
        }

        static bool Ready(Coroutine r)
        {
            if (r.owner.destroyed) { routines.Remove(r); return false; }
            switch (r.wait)
            {
                case WaitForEndOfFrame _: return true;
                case WaitForSeconds _: return Time.frames > r.frame && Time.time >= r.resumeAt - 1e-4f;
                case Coroutine c: return Time.frames > r.frame && c.done;
                case AsyncOperation op: return Time.frames > r.frame && op.isDone;
                default: return Time.frames > r.frame;
            }
        }

        static void Advance(Coroutine r)
        {
            try
            {
                while (r.stack.Count > 0)
                {
                    IEnumerator e = r.stack.Peek();
                    if (!e.MoveNext()) { r.stack.Pop(); continue; }
                    if (!routines.Contains(r)) return;
                    object cur = e.Current;
                    if (cur is IEnumerator nested) { r.stack.Push(nested); continue; }
                    r.wait = cur;
                    r.frame = Time.frames;
                    if (cur is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception ex) { Debug.LogException(ex); }
            r.done = true;
            routines.Remove(r);
        }

        internal static AsyncOperation QueueScene(int index)
        {
            AsyncOperation op = new AsyncOperation();
            pendingScene = (index, op);
            return op;
        }

        static bool EngineType(Type t)
        {
            return t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("DragonBones"));
        }

        internal static Component Lazy(GameObject g, Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && EngineType(t) ? AddBlank(g, t) : null;
        }

        static Component AddBlank(GameObject g, Type t)
        {
            Component c = g.AddComponent(t);
            if (c is Button) BlankChild(g.transform, "Text").AddComponent<Text>();
            if (c is Toggle toggle) toggle.SetIsOnWithoutNotify(true);
            return c;
        }

        /// <summary>
        /// A placeholder panel's field read for its parent gets a row of its own, as a field sits in its row in a prefab.
        /// </summary>
        internal static void RowFor(Transform field)
        {
            int index = field.GetSiblingIndex();
            Transform row = BlankChild(field.par, field.name + "Row").transform;
            field.SetParent(row, false);
            row.SetSiblingIndex(index);
        }

        internal static GameObject BlankChild(Transform parent, string name)
        {
            GameObject g = new GameObject(name, true) { blank = true };
            g.transform.SetParent(parent, false);
            g.asset = false;
            return g;
        }

        internal static GameObject Placeholder(string name)
        {
            GameObject g = new GameObject(name, true) { blank = true };
            Type t = typeof(EngineHost).Assembly.GetTypes().FirstOrDefault(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericType);
            if (t != null) Fill(g.AddComponent(t), 0, BlankChild(g.transform, "Content").transform);
            return g;
        }

        static void Fill(Component c, int depth, Transform under = null)
        {
            for (Type b = c.GetType(); b != null && !EngineType(b); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(All).Where(Serialized))
                {
                    Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
                    object v = f.GetValue(c);
                    if (typeof(Object).IsAssignableFrom(ft) && (Object)v == null) f.SetValue(c, Blank(under ?? c.transform, f.Name, ft, depth));
                    else if (v == null && et != null && typeof(Object).IsAssignableFrom(et))
                    {
                        IList items = ft.IsArray ? Array.CreateInstance(et, 4) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < 4; i++)
                        {
                            object x = Blank(under ?? c.transform, f.Name + i, et, depth);
                            if (ft.IsArray) items[i] = x; else items.Add(x);
                        }
                        f.SetValue(c, items);
                    }
                }
        }

        static Object Blank(Transform parent, string name, Type t, int depth)
        {
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) return Resources.Load(name, t);
            if (!EngineType(t) && depth >= 3) return null;
            GameObject g = BlankChild(parent, name);
            if (t == typeof(GameObject)) return g;
            if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
            Component c = g.components.FirstOrDefault(t.IsInstanceOfType) ?? AddBlank(g, t);
            if (!EngineType(t)) Fill(c, depth + 1);
            return c;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Copyable(f.FieldType);
        }

        static bool Copyable(Type t)
        {
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            // Any value type counts as copyable here, while Unity serializes only primitives,
            // enums, its own structs and [Serializable] structs, so a plain struct field is copied
            // on clone here but left at its default by Unity.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject src = GoOf(original);
            if (src == null) return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject g = CopyTree(src, map);
            g.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map.ToList())
                if (p.Key is Component c) CopyFields(c, p.Value, c.GetType(), map, 0);
            g.asset = false;
            if (parent != null)
            {
                g.transform.par = parent;
                parent.kids.Add(g.transform);
                if (worldPositionStays)
                {
                    g.transform.position = src.transform.position;
                    g.transform.localScale = Vector3.Unscale(src.transform.lossyScale, parent.lossyScale);
                }
            }
            else roots.Add(g);
            if (g.InScene && g.activeInHierarchy) ActiveChanged(g, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, active = src.active, blank = src.blank };
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
            }
            foreach (Transform k in src.transform.kids)
            {
                GameObject kg = CopyTree(k.gameObject, map);
                kg.asset = false;
                kg.transform.par = g.transform;
                g.transform.kids.Add(kg.transform);
            }
            return g;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type b = type; b != null && b != typeof(Object) && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(All).Where(Serialized))
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a serializable custom class stays null in the clone; Unity's
            // serializer gives such a field a fresh instance instead.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (depth > 7) return null;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList l)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(CopyValue(x, map, depth + 1));
                return n;
            }
            object c = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, c, v.GetType(), map, depth + 1);
            return c;
        }
    }
}
