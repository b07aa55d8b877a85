// Stand-in for the Unity engine, which is not rebuilt here: only what src/ calls, under Unity's names,
// plus Engine, a frame loop of 60 steps a game second for the host to drive. Nothing is drawn; sounds,
// texts and scene loads are printed on the console with the game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public enum ForceMode2D { Impulse }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude > max ? v * (max / v.magnitude) : v;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3();
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value => random.Next(1000001) / 1000000f;
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>
    /// deltaTime stays fixed at one 60th of a second, unlike Unity, where it follows each frame's
    /// real length.
    /// </summary>
    public static class Time { public static float time, deltaTime = 1f / 60; }

    public static class Input
    {
        // What the host holds down: "left", "right", "up", "down", or "mouse0up" for one frame.
        public static readonly HashSet<string> held = new HashSet<string>();
        static float Key(string key) => held.Contains(key) ? 1 : 0;
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Key("right") - Key("left") : Key("up") - Key("down");
        public static bool GetMouseButtonUp(int button) => held.Contains("mouse" + button + "up");
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        public string name;
        /// <summary>
        /// The rotation argument is ignored and the copy always starts active, while Unity applies
        /// the rotation and keeps the original's active state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)", true);
            foreach (var part in original.parts.Where(p => !(p is Transform))) copy.Attach((Component)part.MemberwiseClone());
            copy.transform.position = position;
            Engine.Add(copy);
            return copy;
        }
        /// <summary>
        /// Only a GameObject can be destroyed here; passing a component fails the cast, whereas
        /// Unity's Destroy also removes single components.
        /// </summary>
        public static void Destroy(Object gameObject) => Engine.doomed.Add((GameObject)gameObject);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> parts = new List<Component>();
        internal bool active = true, live;
        public Transform transform;
        public bool activeSelf => active;
        // A prefab stays out of the scene: it never runs, collides or is found.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (!prefab) Engine.Add(this);
        }
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        internal Component Attach(Component part) { part.gameObject = this; parts.Add(part); Engine.Wake(this); return part; }
        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) { active = value; Engine.Wake(this); }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.active && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component { public Vector3 position; }
    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine }, true);
    }

    /// <summary>
    /// No gravity is applied here, while Unity's Rigidbody2D falls under gravity unless its gravity
    /// scale is zero.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        // An impulse on a body of unit mass.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Component { }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class SpriteRenderer : Behaviour { public Material material; }

    // Nothing is drawn, so the judge's animation parameters have nothing to drive.
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Engine.Log(gameObject.name + " starts playing");
        public void Stop() => Engine.Log(gameObject.name + " stops playing");
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Log("sound " + clip.name + " plays");
    }

    public static class Engine
    {
        public class Routine { public MonoBehaviour owner; public IEnumerator body; public float wake; }
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static long frames;

        public static void Log(string line) => Console.WriteLine($"[{Time.time:0.00}] {line}");
        public static void Run(float seconds) { for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--) Frame(); }

        public static void Frame()
        {
            Time.time = ++frames / 60f;
            foreach (var go in objects.ToArray())
                foreach (var b in go.parts.OfType<MonoBehaviour>().ToArray())
                    if (go.live && go.active && b.enabled)
                    {
                        if (!b.started) { b.started = true; Call(b, "Start"); }
                        Call(b, "Update");
                    }
            foreach (var r in routines.ToArray())
                if (Time.time >= r.wake) Step(r, false);
            foreach (var go in objects.Where(o => o.active))
                if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                    go.transform.position += (Vector3)body.velocity * Time.deltaTime;
            var colliders = objects.Where(o => o.active).Select(o => o.GetComponent<CircleCollider2D>()).Where(c => c != null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Any overlap of two circle colliders fires OnTriggerEnter2D on the side that has
            // scripts, with no trigger flag or Rigidbody2D needed, unlike Unity.
            foreach (var a in colliders.Where(c => c.gameObject.parts.Any(p => p is MonoBehaviour)))
                foreach (var b in colliders)
                    if (a != b && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius && now.Add((a, b)) && !touching.Contains((a, b)))
                        foreach (var script in a.gameObject.parts.OfType<MonoBehaviour>().ToArray()) Call(script, "OnTriggerEnter2D", b);
            touching = now;
            foreach (var go in doomed) { go.live = false; objects.Remove(go); }
            doomed.Clear();
            if (SceneManager.next is string name)
            {
                SceneManager.next = null;
                foreach (var go in objects) go.live = false;
                objects.Clear();
                routines.Clear();
                SceneManager.active = name;
                Log("scene " + name + " loads");
                SceneManager.scenes[name]();
            }
        }

        // Runs a routine up to its next yield; it ends when its owner's object is deactivated or destroyed.
        internal static void Step(Routine r, bool first)
        {
            if (first) routines.Add(r);
            if (!(r.owner.gameObject.live && r.owner.gameObject.active) || !r.body.MoveNext()) { routines.Remove(r); return; }
            r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds - 0.001f : 0.001f);
        }

        internal static void Add(GameObject go) { go.live = true; objects.Add(go); Wake(go); }

        internal static void Wake(GameObject go)
        {
            if (go.live && go.active)
                foreach (var b in go.parts.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray()) { b.awoken = true; Call(b, "Awake"); }
        }

        /// <summary>
        /// A Start or other message written as an IEnumerator is only invoked here, so its body
        /// never runs, unlike Unity, which starts it as a coroutine.
        /// </summary>
        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            for (var type = b.GetType(); type != null; type = type.BaseType)
                if (type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is MethodInfo m)
                {
                    m.Invoke(b, args);
                    return;
                }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers how to build each scene; a load takes effect at the end of the frame.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string active;
        internal static string next;
        public static void LoadScene(string name) => next = name;
    }
}
