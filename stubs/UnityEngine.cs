// Stand-in for the Unity engine's core (namespace UnityEngine): only the members that the game's
// scripts, the example host and the tests call. Engine.RunFrame is a small player loop in place of
// the engine's: the host calls it once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. As in Unity, it tests false once it is destroyed.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// The active objects of type T, in the order they were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Keeps the object, with its children, when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.persistent = true;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Every live object of the loaded scene and those kept across loads.
        /// </summary>
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;

        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
            // enabled scripts when this changes its active state in the hierarchy.
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        /// <summary>
        /// Awake waits for the next Engine.RunFrame here, whereas Unity calls Awake, then OnEnable,
        /// inside AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// The whole name is compared, so a name with a slash matches only an object literally
        /// called that, whereas Unity reads it as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in all)
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        /// <summary>
        /// Destroys every object not kept with DontDestroyOnLoad, as a scene change does.
        /// </summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in all.ToArray())
            {
                Transform root = go.transform;
                while (root.parent != null) root = root.parent;
                if (root.gameObject.persistent) continue;
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                all.Remove(go);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A plain field that ignores the parent, so moving a parent leaves its children where they
        /// are, unlike Unity's world position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        /// <summary>
        /// The local z axis turned by rotation.
        /// </summary>
        public Vector3 forward => new Vector3(
            2 * (rotation.x * rotation.z + rotation.w * rotation.y),
            2 * (rotation.y * rotation.z - rotation.w * rotation.x),
            1 - 2 * (rotation.x * rotation.x + rotation.y * rotation.y));

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    /// <summary>
    /// The player loop: Awake, Start, FixedUpdate and Update found by name, then coroutines.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Seconds of one frame at time scale 1.
        /// </summary>
        public const float frameStep = 0.02f;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body, frame = frameCount };
            if (Step(r)) routines.Add(r);
        }

        public static void RunFrame()
        {
            SceneManager.LoadPending();
            frameCount++;
            Time.deltaTime = frameStep * Time.timeScale;

            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
            // Awake is skipped while the script is disabled; Unity calls Awake on a disabled
            // script as soon as its object is active.
            foreach (MonoBehaviour b in live)
                if (!b.awoken && b.enabled) { b.awoken = true; Send(b, "Awake"); }
            foreach (MonoBehaviour b in live)
                if (!b.started && b.enabled) { b.started = true; Send(b, "Start"); }
            // FixedUpdate runs once every frame, even at time scale 0; Unity calls it on its own
            // fixed step and not at all while timeScale is 0.
            foreach (MonoBehaviour b in live) Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in live) Send(b, "Update");

            foreach (Routine r in routines.ToArray())
            {
                // A routine of an inactive object is only skipped below and resumes once the
                // object is active again, whereas Unity stops all of an object's coroutines when
                // it is deactivated.
                if (r.owner.destroyed) { routines.Remove(r); continue; }
                // A routine started this frame first resumes on the next one.
                if (r.frame == frameCount || !r.owner.gameObject.activeInHierarchy) continue;
                if (r.wait > 0 && (r.wait -= Time.deltaTime) > 0) continue;
                if (!Step(r)) routines.Remove(r);
            }
        }

        /// <summary>
        /// Runs a routine to its next yield; false once it has ended.
        /// </summary>
        static bool Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.Log(e); return false; }
            r.wait = more && r.body.Current is WaitForSeconds w ? w.seconds : 0f;
            return more;
        }

        /// <summary>
        /// Calls a script's message method, private or public, and logs what it throws, as Unity does.
        /// </summary>
        static void Send(MonoBehaviour b, string message)
        {
            if (!b.enabled || !b.gameObject.activeInHierarchy) return;
            (Type, string) key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);

        public static Color red => new Color(1, 0, 0, 1);

        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})");
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        /// <summary>
        /// Scaled seconds of the current frame: 0 while timeScale is 0.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("[open] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            quitting?.Invoke();
        }
    }

    /// <summary>
    /// Saved values, kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;

        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0f;

        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static void SetString(string key, string value) => values[key] = value;

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll() => values.Clear();

        /// <summary>
        /// Every saved key with its value, for the host to print.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, object>> all => values;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Plays even on a disabled source; Unity refuses to play a disabled AudioSource and logs a
        /// warning.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;

        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal string scene;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
