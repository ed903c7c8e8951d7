// Stand-in for Unity: the player loop (frames of 0.02 s, messages, coroutines, destruction, scene loading), Time, Input, Debug and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Action[] scenes;
        public static string[] layers = new string[32];
        internal static long frame;
        internal static int pendingScene = -1;
        internal static List<GameObject> doomed = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double)>();

        public static void Add(GameObject g)
        {
            g.inScene = true;
            objects.Add(g);
            foreach (var c in g.transform.children) Add(c.gameObject);
        }

        static void Remove(GameObject g)
        {
            g.inScene = false;
            objects.Remove(g);
            foreach (var c in g.transform.children) Remove(c.gameObject);
        }

        public static void Load(int scene)
        {
            foreach (var g in objects) g.inScene = false;
            objects.Clear();
            routines.Clear();
            scenes[scene]();
        }

        public static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

        public static void Step()
        {
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            var live = Live();
            var behaviours = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            // Awake waits for the next step in which the object is live; Unity calls it inside
            // AddComponent or Instantiate.
            foreach (var b in behaviours.Where(b => !b.awoken).ToList()) { b.awoken = true; Call(b, "Awake", null); }
            foreach (var b in behaviours.Where(b => !b.started).ToList()) { b.started = true; Call(b, "Start", null); }
            foreach (var b in behaviours) Call(b, "FixedUpdate", null);
            Physics2D.Step(live);
            foreach (var b in behaviours) Call(b, "Update", null);
            foreach (var r in routines.ToList())
            {
                routines.Remove(r);
                // Only leaving the scene drops a coroutine here; Unity also stops it when its
                // GameObject is deactivated.
                if (r.owner.gameObject.inScene) Resume(r.owner, r.routine, r.wake);
            }
            foreach (var g in doomed) Remove(g);
            doomed.Clear();
            frame++;
            if (pendingScene >= 0) Load(pendingScene);
            pendingScene = -1;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) => Resume(owner, routine, 0);

        static void Resume(MonoBehaviour owner, IEnumerator routine, double wake)
        {
            if (Time.time >= wake - 1e-4)
            {
                if (!routine.MoveNext()) return;
                wake = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0.01);
            }
            routines.Add((owner, routine, wake));
        }

        internal static void Send(GameObject g, string message, object argument)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
        }

        static void Call(MonoBehaviour b, string message, object argument)
        {
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
        }
    }

    public static class Time
    {
        public static float time => (float)(Engine.frame * 0.02);
        /// <summary>
        /// Fixed, as Update runs once per 0.02 s step; in Unity it varies with each rendered frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode { Space, B, R, T }

    public static class Input
    {
        public static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Jumps at once to the value set; Unity's keyboard axes ramp toward it.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine($"[{Time.time:0.00}] {message}");
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}
