// Stand-in for the Unity engine, which is not here and is not rebuilt: only the members that the
// scripts in src/ call, and what a host needs to run them. There is no physics, drawing or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        // A new live, active object with copies of the original's components and their field values.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.components.Clear();
            foreach (var c in original.components) {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script) script.started = false;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            return copy;
        }

        // The object leaves the scene at the end of the frame in which its time has come.
        public static void Destroy(Object obj, float t = 0f) {
            Engine.destroys.Add((obj as GameObject, Engine.time + t));
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // Calls the method of that name, public or not, on each of the object's scripts.
        public void SendMessage(string methodName, object value) {
            foreach (var script in components.OfType<MonoBehaviour>().ToList()) script.Call(methodName, value);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component {
        public Vector3 position;
        public void Translate(Vector3 translation) => position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        // Mass 1 over one physics step of 0.02 s.
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
    }

    public class SpriteRenderer : Component {
        public Color color = Color.white;
    }

    public class MonoBehaviour : Component {
        public bool enabled = true;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { routine = routine };
            Engine.Step(c);
            if (!c.done) Engine.routines.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);

        internal void Call(string methodName, params object[] args) {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class Coroutine {
        internal IEnumerator routine;
        internal bool done;
        internal long frame;
        internal double since;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collision2D {
        public GameObject gameObject { get; }
        public Collision2D(GameObject other) => gameObject = other;
    }

    // The host's side: the live objects, and one call that runs a frame in the engine's order.
    public static class Engine {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
        internal static double time;
        static long frame;

        static bool Due(double due) => time >= due - 1e-6;

        static IEnumerable<MonoBehaviour> Live(GameObject o) =>
            o.components.OfType<MonoBehaviour>().ToList().Where(s => s.enabled && o.activeSelf);

        public static void RunFrame(float seconds) {
            Time.deltaTime = seconds;
            time += seconds;
            frame++;
            for (int i = 0; i < objects.Count; i++) {
                foreach (var script in Live(objects[i]).Where(s => !s.started)) {
                    script.started = true;
                    script.Call("Start");
                }
            }
            foreach (var o in objects.ToList()) {
                foreach (var script in Live(o).Where(s => s.started)) script.Call("Update");
            }
            foreach (var invoke in invokes.Where(i => Due(i.due)).ToList()) {
                invokes.Remove(invoke);
                invoke.owner.Call(invoke.method);
            }
            for (int i = 0; i < routines.Count; i++) {
                var c = routines[i];
                bool ready = c.routine.Current switch {
                    WaitForSeconds wait => Due(c.since + wait.seconds),
                    Coroutine other => other.done,
                    _ => c.frame < frame
                };
                if (!c.done && ready) Step(c);
            }
            routines.RemoveAll(c => c.done);
            foreach (var d in destroys.Where(d => Due(d.due)).ToList()) {
                destroys.Remove(d);
                objects.Remove(d.obj);
            }
            Input.buttons.Clear();
            Input.keys.Clear();
            Input.axes.Clear();
        }

        internal static void Step(Coroutine c) {
            c.done = !c.routine.MoveNext();
            c.frame = frame;
            c.since = time;
            // A routine that waits on this one goes on in the same frame once this one has ended.
            if (c.done) foreach (var parent in routines.Where(p => !p.done && p.routine.Current == c).ToList()) Step(parent);
        }

        internal static void Clear() {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
        }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0f) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public struct Quaternion {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color yellow => new Color(1f, 1f, 0f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color black => new Color(0f, 0f, 0f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Return }

    // What the host set for the current frame; cleared at its end.
    public static class Input {
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public static class Debug {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class AudioClip : Object { }

    public static class AudioSource {
        // There is no sound device here.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound: " + clip.name);
    }

    public static class Cursor {
        public static bool visible { get; set; } = true;
    }

    public static class Application {
        // Read by the host, which ends when it is set.
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Resources {
        // This project has no resources.
        public static Object Load(string path) => null;
    }
}
