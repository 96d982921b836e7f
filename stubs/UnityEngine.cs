// Stand-in for the Unity engine: not Unity, only the members that the scripts in src/ call,
// written from their callers. It does the engine's work for them in plain C#: frames with
// Start/Update/LateUpdate, Invoke, Instantiate, Destroy, 2D box contacts, scene loading and
// PlayerPrefs kept in a file. Sound, particles, sprites and animation draw or play nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's loop, driven by the host: it registers the scene builders and calls Step.</summary>
    public static class Engine
    {
        public const float frame = 0.02f;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string sceneName;
        internal static double time;
        internal static readonly List<(MonoBehaviour target, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(GameObject target, double at)> destroys = new List<(GameObject, double)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void Load(string name)
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            sceneName = name;
            scenes[name]();
        }

        /// <summary>Takes an object tree out of the scene, to serve as a template for Instantiate.</summary>
        public static GameObject Prefab(GameObject o)
        {
            objects.Remove(o);
            o.children.ForEach(c => Prefab(c));
            return o;
        }

        static List<MonoBehaviour> Running() => objects.Where(o => !o.destroyed && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static bool Runs(MonoBehaviour b) => !b.gameObject.destroyed && b.gameObject.activeInHierarchy && b.enabled;

        public static void Step()
        {
            time += frame * Time.timeScale;
            var running = Running();
            foreach (var b in running.Where(b => !b.started && Runs(b))) { b.started = true; b.Send("Start"); }
            foreach (var b in running.Where(b => b.started && Runs(b))) b.Send("Update");
            while (invokes.Where(c => c.at <= time + 1e-4).OrderBy(c => c.at).FirstOrDefault() is { target: not null } due)
            {
                invokes.Remove(due);
                due.target.Send(due.method);
            }
            Contacts();
            foreach (var b in running.Where(b => b.started && Runs(b))) b.Send("LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= time + 1e-4).ToList())
            {
                destroys.Remove(d);
                Kill(d.target);
            }
            Input.up = false;
        }

        /// <summary>
        /// Destruction waits at least until the end of the Step where the time is reached, after
        /// LateUpdate, even with t 0.
        /// </summary>
        internal static void Destroy(GameObject o, float t) => destroys.Add((o, time + t));

        static void Kill(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            invokes.RemoveAll(c => c.target.gameObject == o);
            o.children.ForEach(Kill);
        }

        /// <summary>Boxes that start to overlap get OnTriggerEnter2D or OnCollisionEnter2D on both sides, once per contact.</summary>
        static void Contacts()
        {
            var boxes = objects.Where(o => !o.destroyed && o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider2D>())
                .Where(c => c != null && c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Contact here is only axis-aligned box overlap; touching edges do not count.
                    // Unity's 2D physics sends these messages only when a Rigidbody2D is involved,
                    // and it also sends stay and exit messages, which this stub never does.
                    if (Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Touch(a, b, a.isTrigger || b.isTrigger);
                    Touch(b, a, a.isTrigger || b.isTrigger);
                }
            touching = now;
        }

        static void Touch(BoxCollider2D self, BoxCollider2D other, bool trigger)
        {
            foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                m.Send(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
        }
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, Quaternion.identity);

        /// <summary>Clones the whole tree; public fields that point into the original tree point into the clone.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Clone(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            clone.name = original.name + "(Clone)";
            // Child clones keep the original children's world positions, which are copied above as
            // the public position field, so they do not move with the root. In Unity, children
            // keep their offset and follow the new root position.
            clone.transform.position = position;
            return clone;
        }

        static GameObject Clone(GameObject o, GameObject parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.name, parent) { tag = o.tag, activeSelf = o.activeSelf };
            map[o] = c;
            map[o.transform] = c.transform;
            foreach (var k in o.components.Skip(1)) map[k] = c.Add((Component)Activator.CreateInstance(k.GetType()));
            o.children.ForEach(k => Clone(k, c, map));
            return c;
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is not Object[] a) return v;
            var copy = (Object[])a.Clone();
            for (int i = 0; i < a.Length; i++) copy[i] = (Object)Map(a[i], map);
            return copy;
        }

        /// <summary>
        /// Any argument that is not a GameObject throws InvalidCastException here, whereas Unity's
        /// Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy((GameObject)obj, t);
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly GameObject parent;
        public readonly List<GameObject> children = new List<GameObject>();
        public readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            parent?.children.Add(this);
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);
        /// <summary>
        /// This only sets the flag: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        internal void Send(string method, object arg = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // The exception from the script method is rethrown, so it leaves Step and the rest of
            // that frame is skipped. Unity logs such an exception and goes on.
            try { m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public void Translate(float x, float y, float z) => position = position + new Vector3(x, y, z);
        public void Translate(Vector3 v) => position = position + v;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.Load(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>Progress kept in a plain file, PLAYERPREFS in the environment or playerprefs.txt here.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs()
        {
            var p = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
            if (p != path)
            {
                path = p;
                prefs = File.Exists(p) ? File.ReadAllLines(p).Select(l => l.Split('=')).ToDictionary(a => a[0], a => int.Parse(a[1])) : new Dictionary<string, int>();
            }
            return prefs;
        }

        public static int GetInt(string key) => Prefs().TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value)
        {
            Prefs()[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
        public static void DeleteAll()
        {
            Prefs().Clear();
            File.WriteAllLines(path, new string[0]);
        }
    }

    public enum KeyCode { Mouse0 }

    /// <summary>The pointer and the left button, as the host sets them.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held;
        internal static bool up;

        public static void Set(KeyCode key, bool down)
        {
            up = held && !down;
            held = down;
        }
        public static bool GetKey(KeyCode key) => held;
        public static bool GetKeyUp(KeyCode key) => up;
    }

    /// <summary>A fixed 800 x 480 pixel screen, 40 pixels a world unit, centred on the camera.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// This picks the first active Camera, whereas Unity's Camera.main looks for a camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3((p.x - transform.position.x) * 40 + 400, (p.y - transform.position.y) * 40 + 240, p.z);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector3 size = new Vector3(1, 1, 0);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }
}
