// A stand-in for the Unity engine: the members that src/ calls, and a frame loop (Engine.Frame) that runs
// the scripts as the engine does. Nothing is pushed or drawn: a collider is a box that sends trigger messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public class Object
    {
        public string name;
        /// <summary>
        /// Destroying a GameObject does nothing in this stub, and a component is removed at once;
        /// Unity destroys both, after the current frame.
        /// </summary>
        public static void Destroy(Object obj) { if (obj is Component c) c.gameObject.components.Remove(c); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        public GameObject() { transform = AddComponent<Transform>(); Engine.objects.Add(this); }
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            // A polygon is built from the sprite that its object shows: here, the sprite's box.
            if (c is PolygonCollider2D p) p.size = GetComponent<SpriteRenderer>().sprite.size;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// Setting parent here keeps the local offset, so the world position jumps; Unity keeps the
        /// world position by default.
        /// </summary>
        public Transform parent;
        Vector2 local;
        public Vector2 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }
    }

    public class Behaviour : Component { public bool enabled = true; }
    public class MonoBehaviour : Behaviour { public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine); }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;
        /// <summary>
        /// The body moves at once in this stub; Unity moves it during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = position;
    }

    public class Sprite : Object { public Vector2 size; }
    public class SpriteRenderer : Component { public Sprite sprite; }
    public class Collider2D : Behaviour { public bool isTrigger; public Vector2 size; }
    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> parameters = new();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public enum KeyCode { Space, Escape, LeftShift, RightShift, LeftArrow, RightArrow, UpArrow, DownArrow, A, D, W, S }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), before = held;
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        /// <summary>
        /// Any axis name but Horizontal reads as Vertical here, where Unity throws for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal"
            ? Held(KeyCode.RightArrow, KeyCode.D) - Held(KeyCode.LeftArrow, KeyCode.A)
            : Held(KeyCode.UpArrow, KeyCode.W) - Held(KeyCode.DownArrow, KeyCode.S);
        static float Held(KeyCode arrow, KeyCode letter) => held.Contains(arrow) || held.Contains(letter) ? 1 : 0;
    }

    public static class Time
    {
        public static float timeScale = 1f, fixedDeltaTime = 0.02f;
        /// <summary>
        /// Every stub frame lasts fixedDeltaTime scaled, so fifty frames are one second at
        /// timeScale 1; Unity's deltaTime is the measured frame time.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Application
    {
        public static bool isPlaying { get; private set; } = true;
        public static void Quit() => isPlaying = false;
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new();
        public static Object Load(string path) => assets.GetValueOrDefault(path);
    }

    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        static readonly HashSet<MonoBehaviour> started = new();
        static readonly Dictionary<IEnumerator, float> routines = new(); // each with the scaled time it still waits
        static HashSet<(Collider2D, Collider2D)> touching = new();

        // Runs one frame with these keys held, in the engine's order.
        public static void Frame(IEnumerable<KeyCode> keys)
        {
            (Input.before, Input.held) = (Input.held, new HashSet<KeyCode>(keys));
            if (SceneManager.pending is int index)
            {
                SceneManager.pending = null;
                objects.Clear();
                started.Clear();
                routines.Clear();
                touching.Clear();
                SceneManager.active = new Scene { buildIndex = index, name = SceneManager.builder(index) };
            }
            var waiting = routines.Keys.ToList();
            Live<MonoBehaviour>().Where(started.Add).ToList().ForEach(b => Call(b, "Start"));
            if (Time.timeScale > 0)
            {
                Live<MonoBehaviour>().ForEach(b => Call(b, "FixedUpdate"));
                Triggers();
            }
            Live<MonoBehaviour>().ForEach(b => Call(b, "Update"));
            foreach (var r in waiting)
                if ((routines[r] -= Time.deltaTime) < 1e-4f) Resume(r);
        }

        internal static void Resume(IEnumerator routine)
        {
            bool more = false;
            routines.Remove(routine);
            Try(() => more = routine.MoveNext());
            if (more) routines[routine] = (routine.Current as WaitForSeconds)?.seconds ?? 0;
        }

        static List<T> Live<T>(params GameObject[] of) where T : Behaviour => (of.Length > 0 ? of : objects.Where(o => o.activeSelf))
            .SelectMany(o => o.components).OfType<T>().Where(b => b.enabled).ToList();

        // Two colliders, one a trigger, whose boxes begin or stop overlapping send the message to both objects.
        static void Triggers()
        {
            // Unlike Unity, a pair triggers here with no Rigidbody2D on either object, and
            // messages reach only the colliders' own objects, not the object holding the attached
            // body.
            var all = Live<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && Overlap(all[i], all[j])) now.Add((all[i], all[j]));
            foreach (var (a, b) in now.Except(touching)) Send(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in touching.Except(now)) Send(a, b, "OnTriggerExit2D");
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            Live<MonoBehaviour>(a.gameObject).ForEach(s => Call(s, message, b));
            Live<MonoBehaviour>(b.gameObject).ForEach(s => Call(s, message, a));
        }

        // The messages reach the scripts' private methods by name; what a script throws is written out.
        static void Call(MonoBehaviour b, string message, params object[] args) => Try(() =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args));

        static void Try(Action step)
        {
            try { step(); }
            catch (Exception e) { Console.WriteLine(e.InnerException ?? e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }

    public static class SceneManager
    {
        public static Func<int, string> builder; // builds the objects of a build index's scene and gives its name
        internal static Scene active;
        internal static int? pending;
        public static Scene GetActiveScene() => active;
        public static Scene GetSceneByName(string name) => name == active.name ? active : default;
        public static void UnloadSceneAsync(Scene scene) => Debug.Log("Can't unload the only loaded scene " + scene.name);
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
