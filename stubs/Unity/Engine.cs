// Stand-in for the Unity engine's core (UnityEngine): not Unity, only the members that the game's scripts,
// the example host and Winners use, run as Unity runs them. Time runs by frames, 30 to a second, on a clock
// that the host advances. The host's side is the class Engine: RegisterScene(index, builder) and
// RegisterResource(path, prefab); Run(seconds) runs frames; Send(message, args) sends OnApplicationPause or
// OnApplicationQuit; Roots are the scene's root objects; Quit is set by Application.Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FPS = 30;
        public static int Frames;
        public static bool Quit;
        internal static readonly List<GameObject> roots = new();
        public static IReadOnlyList<GameObject> Roots => roots;
        static readonly Dictionary<int, Action> scenes = new();
        internal static readonly Dictionary<string, Object> resources = new();
        static readonly List<(MonoBehaviour target, string method, int due, int repeat)> invokes = new();
        internal static readonly List<Coroutine> coroutines = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static (int index, AsyncOperation op)? loading;

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        public static void RegisterResource(string path, GameObject prefab)
        {
            roots.Remove(prefab);
            resources[path] = prefab;
        }

        public static void Run(double seconds)
        {
            for (int n = ToFrames(seconds); n > 0 && !Quit; n--) Frame();
        }

        public static void Send(string message, params object[] args)
        {
            foreach (var b in InScene<MonoBehaviour>()) if (Live(b)) Call(b, message, args);
        }

        internal static AsyncOperation Load(int index)
        {
            loading = (index, new AsyncOperation());
            return loading.Value.op;
        }

        internal static int ToFrames(double seconds) => (int)Math.Round(seconds * FPS);

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add((target, method, Frames + ToFrames(time), ToFrames(repeat)));

        internal static void CancelInvoke(MonoBehaviour target) => invokes.RemoveAll(i => i.target == target);

        internal static bool Live(MonoBehaviour b) => b && b.gameObject.activeInHierarchy;

        internal static void Log(Exception e) => Console.WriteLine("Exception: " + e.GetBaseException().Message);

        static void Frame()
        {
            if (loading is var (index, op))
            {
                loading = null;
                foreach (var root in roots.ToList()) Object.Destroy(root);
                scenes[index]();
                op.isDone = true;
            }
            var all = InScene<MonoBehaviour>();
            foreach (var b in all)
                if (!b.awoken && Live(b)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in all)
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in all)
                if (Live(b)) Call(b, "Update");
            Frames++;
            foreach (var i in invokes.Where(i => i.due <= Frames).ToList())
            {
                invokes.Remove(i);
                if (!Live(i.target)) continue;
                if (i.repeat > 0) invokes.Add((i.target, i.method, i.due + i.repeat, i.repeat));
                Call(i.target, i.method);
            }
            foreach (var c in coroutines.ToList())
            {
                if (!Live(c.owner) || c.done) coroutines.Remove(c);
                else if (c.Ready) c.Step();
            }
        }

        /// <summary>The components of type T on the scene's active objects, in the order of the hierarchy.</summary>
        internal static List<T> InScene<T>() where T : Component
        {
            var all = new List<T>();
            foreach (var root in roots.ToList()) root.Collect(all, false);
            return all;
        }

        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }
    }

    public class Object
    {
        public string name = "";
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Casts to GameObject, so destroying a component throws in this stub, while Unity destroys
        /// it; here the object is gone at once, whereas Unity waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            var g = (GameObject)o;
            if (g.destroyed) return;
            g.transform.SetParent(null);
            Engine.roots.Remove(g);
            g.Collect<Component>(null, true);
        }

        /// <summary>An independent copy of a prefab: its own objects, components and events; references inside it point at the copy.</summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var map = new Dictionary<object, object>();
            var copy = Copy((GameObject)(object)original, parent, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Events.UnityEvent e) f.SetValue(c, e.Copy());
                        else if (v != null && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
                    }
            return (T)(object)copy;
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(o.name + (map.Count == 0 ? "(Clone)" : "")) { active = o.active };
            g.components.Clear();
            foreach (var c in o.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = g;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                if (k is Transform t) { t.children = new(); t.parent = null; }
                g.components.Add(k);
                map[c] = k;
            }
            map[o] = g;
            g.transform.SetParent(parent);
            foreach (var child in o.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }

        /// <summary>
        /// Searches only MonoBehaviours, unlike Unity, which also finds other component types.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => Engine.InScene<MonoBehaviour>().OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag: Awake and Start wait for the next frame, while Unity runs Awake on
        /// the first activation immediately.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next frame here; Unity runs it during AddComponent on an active
            // object.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var all = new List<Component>();
            if (activeInHierarchy) Collect(all, false);
            return all.OfType<T>().ToArray();
        }

        /// <summary>Collects the components of this object and its active children, or destroys them all.</summary>
        internal void Collect<T>(List<T> into, bool destroy) where T : Component
        {
            if (destroy) destroyed = true;
            else if (!active) return;
            foreach (var c in components.ToList())
                if (destroy) c.destroyed = true;
                else if (c is T t) into.Add(t);
            foreach (var child in transform.children.ToList()) child.gameObject.Collect(into, destroy);
        }

        public static GameObject Find(string name) => Engine.InScene<Transform>().FirstOrDefault(t => t.gameObject.name == name)?.gameObject;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new();
        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// The parent is set without keeping the world position, unlike Unity when
        /// worldPositionStays is true; a null parent doesn't put the object back among the scene
        /// roots, as Unity would.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            parent?.children.Remove(this);
            parent = p;
            if (p == null) return;
            Engine.roots.Remove(gameObject);
            p.children.Add(this);
        }

        /// <summary>A child by name, inactive ones too; '/' separates the names of a path.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.gameObject.name == n)) == null) return null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Engine.Live(this))
            {
                Console.WriteLine($"Coroutine couldn't be started because the game object '{(gameObject ? gameObject.name : "")}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitFor;
        int steppedAt = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready => steppedAt != Engine.Frames && waitFor switch
        {
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            _ => true
        };

        internal void Step()
        {
            steppedAt = Engine.Frames;
            try { done = !routine.MoveNext(); }
            catch (Exception e) { Engine.Log(e); done = true; }
            if (!done) waitFor = routine.Current;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    /// <summary>Animations are art and aren't rebuilt: Play records the state played.</summary>
    public class Animator : Component
    {
        public string state;
        public void Play(string stateName) => state = stateName;
        public void Play(int stateNameHash) => state = stateNameHash.ToString();
    }

    /// <summary>A picture; the host's placeholders are blank and named, a created one holds its texture.</summary>
    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The maximum is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Kept in the file named by PLAYER_PREFS (PlayerPrefs.json in the working folder when unset).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.json";
        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new();

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Writes the file on every change, unlike Unity, which keeps changes in memory until
            // Save or quitting.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            System.IO.File.Delete(File);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A stored object of another type throws here, where Unity returns null.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Engine.resources.TryGetValue(path, out var o) ? (T)o : null;
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit = true;
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Social
    {
        public static ILocalUser localUser { get; internal set; } = new LocalUser();
    }

    namespace SocialPlatforms
    {
        public interface ILocalUser
        {
            bool authenticated { get; }
            void Authenticate(Action<bool> callback);
        }

        /// <summary>The platform's user before one is activated: never signed in.</summary>
        class LocalUser : ILocalUser
        {
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
        }
    }
}
