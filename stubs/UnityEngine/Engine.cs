// A stand-in for the Unity engine: the frame loop, scenes, input, camera, cursor, gizmos and 2D physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float time)> destroys = new List<(GameObject, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        static int frames;
        internal static string loading;

        public static void Register(string scene, Action build) => scenes[scene] = build;

        public static void Begin(string scene)
        {
            frames = 0;
            Time.time = 0;
            Input.Hold(new string[0], new Dictionary<string, float>(), Vector3.zero);
            Input.Next();
            Load(scene);
        }

        public static void Frame()
        {
            Time.time = ++frames * Time.deltaTime;
            Input.Next();
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            // FixedUpdate runs exactly once per frame, before the physics step. Unity runs it zero
            // or more times per frame on its own fixed timer.
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, "FixedUpdate", null);
            Step();
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, "Update", null);
            foreach (var r in routines.Where(r => r.wake <= Time.time).ToList())
            {
                routines.Remove(r);
                Resume(r.owner, r.routine);
            }
            var view = Camera.main;
            foreach (var r in Live().SelectMany(g => g.components.OfType<Renderer>()).ToList())
            {
                bool was = r.isVisible;
                // Visibility tests only the object's centre point against the main camera, whereas
                // Unity uses the renderer's bounds and counts any camera.
                r.isVisible = view != null && view.Sees(r.transform.position);
                if (was && !r.isVisible) Send(r.gameObject, "OnBecameInvisible", null);
            }
            Gizmos.drawn.Clear();
            foreach (var b in Behaviours()) Call(b, "OnDrawGizmos", null);
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(g => g.transform.IsUnder(d.obj.transform));
            }
            if (loading != null) Load(loading);
        }

        static void Load(string scene)
        {
            Remove(g => true);
            destroys.Clear();
            loading = null;
            SceneManagement.SceneManager.active = scene;
            scenes[scene]();
        }

        static void Remove(Predicate<GameObject> match)
        {
            foreach (var g in objects.Where(g => match(g))) g.destroyed = true;
            objects.RemoveAll(match);
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
        }

        static IEnumerable<GameObject> Live() => objects.Where(g => g.activeSelf);

        static List<MonoBehaviour> Behaviours() =>
            Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0.01f)));
        }

        internal static bool Call(MonoBehaviour b, string name, object value)
        {
            var m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            return true;
        }

        internal static bool Send(GameObject g, string name, object value) =>
            g.components.OfType<MonoBehaviour>().ToList().Count(b => Call(b, name, value)) > 0;

        internal static IEnumerable<CircleCollider2D> Colliders() =>
            Live().SelectMany(g => g.components.OfType<CircleCollider2D>()).Where(c => c.enabled);

        static void Step()
        {
            foreach (var rb in Live().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                rb.velocity += rb.force * Time.deltaTime;
                rb.force = Vector2.zero;
                rb.position += rb.velocity * Time.deltaTime;
            }
            var all = Colliders().ToList();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j].transform.position, all[j].radius))
                        now.Add((all[i], all[j]));
            // Only enter messages are sent, with no Stay or Exit as in Unity. The Collision2D
            // carries only the other object.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), down = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; private set; }

        public static void Hold(IEnumerable<string> names, Dictionary<string, float> axisValues, Vector3 mouse)
        {
            held = new HashSet<string>(names);
            axes = axisValues;
            mousePosition = mouse;
        }

        internal static void Next()
        {
            down = held.Except(last).ToHashSet();
            last = new HashSet<string>(held);
        }

        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetKey(string name) => held.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool anyKeyDown => down.Count > 0;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }
        public static CursorMode mode { get; private set; }

        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode cursorMode)
        {
            texture = tex;
            mode = cursorMode;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The view is fixed at 4:3, and ScreenToWorldPoint assumes an 800 by 600 screen, unlike
        /// Unity, which uses the real screen size and aspect.
        /// </summary>
        float halfWidth => orthographicSize * 4 / 3;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * new Vector3((p.x / 400 - 1) * halfWidth, (p.y / 300 - 1) * orthographicSize, p.z);

        internal bool Sees(Vector3 point)
        {
            var p = transform.InverseTransformPoint(point);
            return Math.Abs(p.x) <= halfWidth && Math.Abs(p.y) <= orthographicSize;
        }
    }

    public static class Gizmos
    {
        public static readonly List<(Color color, Vector3 center, float radius)> drawn = new List<(Color, Vector3, float)>();
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add((color, center, radius));
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Engine.Colliders().Where(c => c.Overlaps(point, radius)).ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active;

        public static void LoadScene(string sceneName) => Engine.loading = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
