// Stand-in for the Unity engine (UnityEngine): the frame loop that the host drives, scene loading,
// and the engine's static services (Time, Application, Input, Screen, Debug, Random, Resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: scenes, prefabs, frames and a fresh start.</summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Each frame adds exactly this times Time.timeScale to Time.time, unlike Unity, where
        /// Time.deltaTime follows the real length of each frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public const float FixedStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool building;
        internal static string pendingLevel;
        private static float fixedTime;
        private static int frameCount;

        /// <summary>The scene objects, active or not (prefabs are not in the scene).</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Takes the object and its children out of the scene: not found, not updated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        /// <summary>Starts afresh: every object, timer, input and scene is dropped.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            toDestroy.Clear();
            tickers.Clear();
            scenes.Clear();
            pendingLevel = null;
            fixedTime = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Input.Clear();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.loadedLevelName = null;
            Application.openedURLs.Clear();
            Social.reportedScores.Clear();
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the scene.</summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.transform.root.gameObject.kept) DestroyNow(go);
            Application.loadedLevelName = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if ((object)go.transform.parent == null) Wake(go);
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Scripts())
                if (mb.enabled && !mb.started && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            while (fixedTime + FixedStep <= Time.time)
            {
                fixedTime += FixedStep;
                foreach (MonoBehaviour mb in Scripts())
                    if (mb.enabled && mb.started && mb.gameObject.activeInHierarchy) Call(mb, "FixedUpdate", null, false);
                Physics2D.Step(FixedStep);
            }
            foreach (MonoBehaviour mb in Scripts())
                if (mb.enabled && mb.started && mb.gameObject.activeInHierarchy) Call(mb, "Update", null, false);
            foreach (Func<bool> ticker in tickers.ToArray())
                if (!ticker()) tickers.Remove(ticker);
            foreach (MonoBehaviour mb in Scripts())
            {
                if (!mb.gameObject.activeInHierarchy) { mb.routines.Clear(); continue; }
                foreach (Routine r in mb.routines.ToArray())
                    if (r.frame < frameCount && Time.time >= r.until && (r.www == null || r.www.isDone) && mb.routines.Contains(r))
                        Advance(mb, r);
                foreach (Invocation i in mb.invocations.ToArray())
                    if (Time.time >= i.at && mb.invocations.Contains(i))
                    {
                        if (i.repeat < 0) mb.invocations.Remove(i);
                        else i.at += i.repeat;
                        Call(mb, i.method, null, false);
                    }
            }
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingLevel != null) LoadLevel(pendingLevel);
        }

        private static MonoBehaviour[] Scripts()
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => !m.destroyed).ToArray();
        }

        // Awake for the scripts of an active object and its children, once.
        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake", null, false);
                }
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        internal static void Advance(MonoBehaviour mb, Routine r)
        {
            bool more = false;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Debug.Log(e); }
            if (!more) { mb.routines.Remove(r); return; }
            var wait = r.it.Current as WaitForSeconds;
            r.frame = frameCount;
            r.until = wait == null ? 0 : Time.time + wait.seconds;
            r.www = r.it.Current as WWW;
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[key] = found;
            }
            return found;
        }

        // Calls a script's method by name; an exception is logged and the frame goes on, as in Unity.
        internal static bool Call(MonoBehaviour mb, string name, object value, bool withValue)
        {
            MethodInfo m = Method(mb.GetType(), name, withValue ? 1 : 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, withValue ? new[] { value } : null);
                if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            return true;
        }

        private static void DestroyNow(Object o)
        {
            var go = o as GameObject;
            if ((object)go == null)
            {
                o.destroyed = true;
                var c = o as Component;
                if ((object)c != null && (object)c.gameObject != null) c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            if ((object)go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>Scaled game time since the start.</summary>
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>Set by the host; ES2 keeps its keys here.</summary>
        public static string persistentDataPath = ".";
        /// <summary>The host's override of the machine's network state.</summary>
        public static NetworkReachability? reachability;
        /// <summary>Every URL asked for; nothing is opened here.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static string loadedLevelName { get; internal set; }

        public static NetworkReachability internetReachability
        {
            get
            {
                if (reachability.HasValue) return reachability.Value;
                return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            openedURLs.Add(url);
        }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name) { EngineLoop.pendingLevel = name; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;

        public Touch(Vector2 position, TouchPhase phase)
        {
            this.position = position;
            this.phase = phase;
        }
    }

    /// <summary>The player's input, as the host sets it.</summary>
    public static class Input
    {
        private static readonly HashSet<string> keys = new HashSet<string>();
        private static bool mouseUp;
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        public static bool GetKey(string name) { return keys.Contains(name); }

        /// <summary>
        /// Only button 0 can report a release here, unlike Unity, where buttons 1 and 2 are read
        /// too.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        public static void SetKey(string name, bool held)
        {
            if (held) keys.Add(name);
            else keys.Remove(name);
        }

        /// <summary>The left button is released at that point during the next frame.</summary>
        public static void ReleaseMouse(Vector3 position)
        {
            mousePosition = position;
            mouseUp = true;
        }

        internal static void EndFrame() { mouseUp = false; }

        internal static void Clear()
        {
            keys.Clear();
            mouseUp = false;
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 640 by 960 here, whatever the display; Unity reports the real screen size.
        /// </summary>
        public static int width = 640;
        public static int height = 960;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static int seed { set { rng = new System.Random(value); } }

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        /// <summary>
        /// This range excludes max, since NextDouble stays below 1; Unity's float Random.Range can
        /// return max itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Resources
    {
        /// <summary>A file of that name under the game's Resources folder, else null.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) return null;
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            // Any matching file comes back as a Texture2D built from its bytes, whatever its kind;
            // Unity's Resources.Load gives each asset its own type.
            return file == null ? null : new Texture2D(File.ReadAllBytes(file)) { name = path };
        }
    }
}
