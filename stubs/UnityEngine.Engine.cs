// Stand-in for Unity's player loop: the host calls (Engine) that run frames and load scenes, the
// messages and coroutines they drive, and Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// Host side of the stand-in: what the player and the tests call to play the engine's part.
    public static class Engine
    {
        internal class Call
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static List<GameObject> keptRoots = new List<GameObject>(), sceneRoots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Call> invokes = new List<Call>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static bool loading;
        internal static AsyncOperation pending;
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static string sceneName { get; private set; }

        // Forgets every object (no messages run), the scene builders, time, input, screen, the
        // prefab cache and the PlayerPrefs cache.
        public static void Reset()
        {
            foreach (GameObject g in Roots()) Forget(g);
            keptRoots.Clear();
            sceneRoots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            builders.Clear();
            loading = false;
            pending = null;
            sceneName = null;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Prefabs.cache.Clear();
            PlayerPrefs.values = null;
            AudioListener.volume = 1;
        }

        static void Forget(GameObject g)
        {
            foreach (Transform child in g.transform.children) Forget(child.gameObject);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
        }

        // The builder makes the scene's root objects; Awake runs for them after all exist.
        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        // Loads a scene now: objects not kept by DontDestroyOnLoad go, the builder runs.
        public static void LoadScene(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in sceneRoots.ToList()) DestroyNow(g);
            sceneName = name;
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject g in Roots()) Awaken(g);
        }

        // Runs one frame of deltaTime seconds, in Unity's order; then clears the one-frame input.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            Time.time += Time.deltaTime;
            behaviours.RemoveAll(b => b.destroyed);
            List<MonoBehaviour> list;
            do
            {
                list = behaviours.Where(b => !b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled).ToList();
                foreach (MonoBehaviour b in list)
                    if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
            } while (list.Count > 0);
            list = behaviours.Where(b => b.started).ToList();
            // FixedUpdate runs once in each frame whose scaled time moves, unlike Unity, which
            // runs it on a fixed timestep, zero or several times per frame.
            if (Time.deltaTime > 0) Each(list, "FixedUpdate");
            Each(list, "Update");
            foreach (Call call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed) Send(call.owner, call.method);
            }
            Resume(false);
            Each(list, "LateUpdate");
            Resume(true);
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (pending != null)
            {
                AsyncOperation op = pending;
                op.progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    pending = null;
                    LoadScene(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            Input.EndFrame();
        }

        static void Each(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour b in list) if (!b.destroyed && b.isActiveAndEnabled) Send(b, message);
        }

        static void Resume(bool endOfFrame)
        {
            coroutines.RemoveAll(c => c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && (endOfFrame || c.frame != Time.frameCount) && c.Ready(endOfFrame)) c.Step();
        }

        // The live root objects, in hierarchy order (kept objects first, then the scene's).
        public static List<GameObject> Roots()
        {
            return keptRoots.Concat(sceneRoots).ToList();
        }

        // Every object active in the hierarchy, depth first.
        internal static IEnumerable<GameObject> Live()
        {
            return Roots().SelectMany(Tree).Where(g => g.activeInHierarchy);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            if (!g.activeInHierarchy) return Enumerable.Empty<GameObject>();
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));
        }

        // Coroutines stop when their object goes inactive.
        internal static void Deactivated()
        {
            foreach (Coroutine c in coroutines) if (!c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        // Awake for every behaviour of an object that has just become active, and its children.
        internal static void Awaken(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList()) Awaken(c);
            foreach (Transform child in g.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var g = o as GameObject;
            var c = o as Component;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component k in g.components) k.destroyed = true;
                Transform parent = g.transform.parentT;
                if (parent != null) parent.children.Remove(g.transform);
                else (g.kept ? keptRoots : sceneRoots).Remove(g);
            }
            else if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                return;
            }
            else if (c != null) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        // Calls a message or an invoked method by name, private ones of base classes included.
        internal static void Send(MonoBehaviour b, string message)
        {
            string key = b.GetType().FullName + "." + message;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                var routine = m.Invoke(b, null) as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    /// <summary>
    /// Only None and Escape are defined here, with Unity's values; Unity's KeyCode lists every key.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        static bool held, down, up;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// This is settable here so the host can place the pointer; in Unity this property is
        /// read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        // True on the frame the button goes down, false on the frame it goes up.
        public static void SetMouseButton(bool isDown)
        {
            if (isDown == held) return;
            held = isDown;
            if (isDown) down = true;
            else up = true;
        }

        // The key counts as pressed for the next frame only.
        public static void SetKeyDown(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>
        /// Only button 0 ever reports a press or release here, unlike Unity, which tracks the other
        /// mouse buttons as well.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held = false;
            mousePosition = Vector3.zero;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int frame;
        object wait;
        float until;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= until;
            if (wait is WaitForSecondsRealtime) return Time.unscaledTime >= until;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            return true;
        }

        // Runs to the next yield; a yielded IEnumerator runs nested.
        internal void Step()
        {
            frame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator)
                {
                    stack.Push((IEnumerator)wait);
                    continue;
                }
                if (wait is WaitForSeconds) until = Time.time + ((WaitForSeconds)wait).seconds;
                if (wait is WaitForSecondsRealtime) until = Time.unscaledTime + ((WaitForSecondsRealtime)wait).seconds;
                return;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output with a "log: " prefix, where Unity writes to its console
            // and the player log.
            Console.WriteLine("log: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("log: error: " + message);
        }

        public static void LogException(Exception exception)
        {
            // Standard output gets only the exception's type name and message, and standard error
            // gets the full exception with its stack trace.
            Console.WriteLine("log: exception: " + exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>
    /// Only five platforms are listed here, with the same numbers Unity gives them.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>
        /// This is always Android here, whatever machine runs the code, unlike Unity, which reports
        /// the platform it is running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return PlayerPrefs.Folder(); } }

        public static void OpenURL(string url)
        {
            // Only logs the address, unlike Unity, which opens it with the system's handler.
            Debug.Log("open " + url);
        }
    }
}
