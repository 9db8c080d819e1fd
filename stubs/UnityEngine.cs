// Stand-in for the Unity engine (UnityEngine): objects, components, messages, coroutines, the frame loop (Host), maths, time, application.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Host {
        public const float DeltaTime = 0.05f;
        internal static double now;
        internal static int frame;
        internal static bool building;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void BeginScene() { building = true; }

        public static void EndScene() {
            building = false;
            Sync(objects.SelectMany(g => g.comps));
        }

        public static void MarkPrefab(GameObject go) { go.prefab = true; }

        public static void Run(float seconds) {
            for (int i = (int)Math.Ceiling(seconds / DeltaTime - 1e-3); i > 0; i--) Frame();
        }

        public static void Frame() {
            frame++;
            now += DeltaTime;
            var bs = Starts();
            foreach (var b in bs) if (b.on && b.Live && b.started) Call(b, "Update");
            foreach (var c in routines.ToList()) {
                if (!c.owner.Live) c.done = true;
                else if (!c.done && frame >= c.frame && now >= c.at - 1e-4 && (c.wait == null || c.wait.done)) Step(c);
            }
            routines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Update(DeltaTime);
        }

        // As in Unity, every Start has run before input reaches an object.
        static List<MonoBehaviour> Starts() {
            var bs = objects.ToList().SelectMany(g => g.comps.ToList()).OfType<MonoBehaviour>().ToList();
            foreach (var b in bs) {
                if (b.on && b.Live && !b.started) {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            }
            return bs;
        }

        public static bool Tap(string name) {
            Starts();
            var go = Find(name);
            if (go == null) return false;
            foreach (var h in go.comps.OfType<EventSystems.IPointerClickHandler>().ToList()) h.OnPointerClick(new EventSystems.PointerEventData(null));
            return true;
        }

        public static GameObject Find(string name) {
            return objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.IsPrefab);
        }

        public static void UnloadScene() {
            building = false;
            foreach (var g in objects.ToList()) if (g.transform.parent == null) Object.Destroy(g);
            routines.Clear();
            DG.Tweening.DOTween.KillAll();
        }

        // Awake / OnEnable / OnDisable so that each behaviour matches its object's state
        internal static void Sync(IEnumerable<Component> cs) {
            if (building) return;
            var bs = cs.OfType<MonoBehaviour>().ToList();
            foreach (var b in bs) {
                if (!b.awoken && b.Live) {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (var b in bs) {
                bool on = b.awoken && b.Live && b.enabled;
                if (on == b.on) continue;
                b.on = on;
                Call(b, on ? "OnEnable" : "OnDisable");
                if (!b.Live) b.StopAllCoroutines();
            }
        }

        internal static object Call(MonoBehaviour b, string name) {
            var t = b.GetType();
            if (!methods.TryGetValue((t, name), out var m)) {
                for (var x = t; m == null && x != typeof(MonoBehaviour); x = x.BaseType) {
                    m = x.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(t, name)] = m;
            }
            try {
                return m?.Invoke(b, null);
            } catch (TargetInvocationException e) {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Step(Coroutine c) {
            while (!c.done) {
                var e = c.stack.Peek();
                try {
                    if (!e.MoveNext()) {
                        c.stack.Pop();
                        c.done = c.stack.Count == 0;
                        continue;
                    }
                } catch (Exception x) {
                    Debug.LogError(x);
                    c.done = true;
                    return;
                }
                if (e.Current is IEnumerator n) {
                    c.stack.Push(n);
                    continue;
                }
                c.wait = e.Current as Coroutine;
                c.at = e.Current is WaitForSeconds w ? now + w.seconds : 0;
                c.frame = frame + 1;
                return;
            }
        }
    }

    public class Object {
        internal bool dead;
        string objName;
        public virtual string name { get { return objName; } set { objName = value; } }

        /// <summary>
        /// Gives the bare name, where Unity's ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() { return name; }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.dead; }
        public static bool operator ==(Object a, Object b) { return a ? (object)a == b : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Takes effect at once, unlike Unity, which destroys at the end of the frame: the objects
        /// leave Host.objects inside this call, and their behaviours get OnDisable but never
        /// OnDestroy.
        /// </summary>
        public static void Destroy(Object o) {
            if (!o) return;
            if (o is GameObject go) {
                var gos = go.Tree();
                go.transform.Attach(null);
                foreach (var g in gos) {
                    g.dead = true;
                    g.comps.ForEach(c => c.dead = true);
                }
                Host.objects.RemoveAll(g => g.dead);
                Host.Sync(gos.SelectMany(g => g.comps));
            } else {
                o.dead = true;
                if (o is Component c) {
                    c.go.comps.Remove(c);
                    Host.Sync(new[] { c });
                }
            }
        }

        // deep copy: objects, children and components; serialized fields copied, references inside the original remapped
        public static T Instantiate<T>(T original) where T : Object {
            var map = new Dictionary<Object, Object>();
            var src = original as GameObject ?? (original as Component).go;
            var copy = Clone(src, map);
            foreach (var p in map) if (p.Key is Component c) Copy(c, p.Value, map);
            copy.name = src.name + "(Clone)";
            Host.Sync(copy.Tree().SelectMany(g => g.comps));
            return (T)map[original];
        }

        static GameObject Clone(GameObject o, Dictionary<Object, Object> map) {
            var g = new GameObject(o.name) { tag = o.tag, active = o.active };
            map[o] = g;
            map[o.transform] = g.transform;
            foreach (var c in o.comps.Skip(1)) g.Attach((Component)(map[c] = (Object)Activator.CreateInstance(c.GetType())));
            foreach (var k in o.transform.kids) Clone(k.go, map).transform.Attach(g.transform);
            return g;
        }

        static void Copy(object s, object d, Dictionary<Object, Object> map) {
            for (var t = s.GetType(); t != typeof(Object); t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && Ser(f.FieldType)) {
                        f.SetValue(d, Map(f.GetValue(s), map));
                    }
                }
            }
        }

        // the field types Unity serializes
        static bool Ser(Type t) {
            if (t.IsArray) return Ser(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Ser(t.GetGenericArguments()[0]);
            return typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string)
                || (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Map(object v, Dictionary<Object, Object> map) {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Events.UnityEvent e) return e.Copy();
            // A value of a [Serializable] class falls through here and is returned as the same
            // instance, so clone and original share it, whereas Unity's Instantiate gives the
            // clone its own copy.
            if (!(v is IList l)) return v;
            var n = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType());
            for (int i = 0; i < l.Count; i++) {
                if (v is Array) n[i] = Map(l[i], map);
                else n.Add(Map(l[i], map));
            }
            return n;
        }
    }

    public sealed class GameObject : Object {
        internal bool active = true, prefab;
        internal List<Component> comps = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object") {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && transform.p?.go.activeInHierarchy != false; } }
        internal bool IsPrefab { get { return prefab || transform.p?.go.IsPrefab == true; } }

        public void SetActive(bool value) {
            if (active == value) return;
            active = value;
            var shown = GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => (t, t.text)).ToList();
            Host.Sync(Tree().SelectMany(g => g.comps));
            // Showing an object shows the texts it carries (those set meanwhile printed already).
            if (value && activeInHierarchy && !IsPrefab)
                foreach (var (t, s) in shown) if (s != "" && t.text == s && t) Console.WriteLine(t.name + ": " + s);
        }

        // As in Unity, the object searched from counts even when it is inactive itself.
        bool ActiveUnder(GameObject root) { return this == root || (active && transform.p.go.ActiveUnder(root)); }
        internal List<GameObject> Tree() {
            var l = new List<GameObject> { this };
            foreach (var k in transform.kids) l.AddRange(k.go.Tree());
            return l;
        }

        internal T Attach<T>(T c) where T : Component {
            c.go = this;
            comps.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component {
            var c = Attach(Activator.CreateInstance<T>());
            Host.Sync(new[] { c });
            return c;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return Tree().Where(g => includeInactive || g.ActiveUnder(this)).SelectMany(g => g.comps.OfType<T>()).ToArray();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Host.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.IsPrefab).ToArray();
        }
    }

    public class Component : Object {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
    }

    public class Transform : Component, IEnumerable {
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return p; } set { SetParent(value); } }
        public Vector3 position {
            // The world position is the parent's position plus localPosition, in both getter and
            // setter; the parent's scale plays no part, whereas in Unity it multiplies the local
            // offset.
            get { return (p?.position ?? Vector3.zero) + localPosition; }
            set { localPosition = value - (p?.position ?? Vector3.zero); }
        }
        public int childCount { get { return kids.Count; } }
        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

        public void SetParent(Transform parent, bool worldPositionStays = true) {
            var w = position;
            Attach(parent);
            if (worldPositionStays) position = w;
            Host.Sync(go.Tree().SelectMany(g => g.comps));
        }

        internal void Attach(Transform parent) {
            p?.kids.Remove(this);
            p = parent;
            p?.kids.Add(this);
        }
    }

    public class Behaviour : Component {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; Host.Sync(new[] { this }); } }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, on, started;
        internal bool Live { get { return !dead && go.activeInHierarchy && !go.IsPrefab; } }

        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            if (!Live) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                c.done = true;
                return c;
            }
            Host.routines.Add(c);
            Host.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) { routine.done = true; }

        public void StopAllCoroutines() {
            foreach (var c in Host.routines) if ((object)c.owner == this) c.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double at;
        internal int frame;
        internal Coroutine wait;
        internal bool done;
    }

    public sealed class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time {
        /// <summary>
        /// Simulated time: only Host.Frame moves it, by a fixed step, so it does not follow the
        /// wall clock as Unity's does.
        /// </summary>
        public static float time { get { return (float)Host.now; } }
        /// <summary>
        /// Fixed at Host.DeltaTime for every frame, where Unity's varies with each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime { get { return Host.DeltaTime; } }
    }

    [Serializable]
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    [Serializable]
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    [Serializable]
    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color Lerp(Color x, Color y, float t) {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public static class Mathf {
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Random {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>
        /// NextDouble lies in [0, 1), so 1 is never returned, whereas Unity's value and float Range
        /// include their upper bound.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
    }

    public static class Debug {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { English, Japanese }

    public static class Application {
        /// <summary>
        /// Always LinuxPlayer, whatever the machine, where Unity reports the platform the player
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage {
            // Any UI language but Japanese gives English, where Unity would report that language
            // itself.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
        }
        /// <summary>
        /// Prints the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine(url); }
        public static string persistentDataPath {
            // Taken from GAME_SAVE_DIR, else a save folder under the working directory, and the
            // folder is created on every read; Unity gives a fixed per-app folder.
            get {
                var d = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(d)) d = Path.GetFullPath("save");
                Directory.CreateDirectory(d);
                return d;
            }
        }
    }

    public sealed class Camera : Behaviour { }
    public sealed class CanvasGroup : Behaviour { public float alpha = 1; }
    public sealed class SpriteRenderer : Behaviour {
        public Sprite sprite;
        public Color color = Color.white;
    }

    [Serializable]
    public class RectOffset { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
