// Stand-in for the Unity engine (not the real UnityEngine): the player loop that sends the scripts'
// messages in the engine's order, coroutines, time, input, screen, prefs and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene: one Frame() call is one frame at 60 frames a second. Reset() empties the scene.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static float fixedAccumulator;
        internal static bool inFixedStep, inEndOfFrame;
        public static bool quitRequested;

        /// <summary>Marks a root object as a prefab: kept out of the scene, only ever copied.</summary>
        public static GameObject MakePrefab(GameObject g) { g.isAsset = true; version++; Refresh(g); return g; }

        /// <summary>
        /// Stub only: Reset empties the scene and the static state kept here, including Time,
        /// Input, physics settings and EventSystem.current. Unity has no such call, since each play
        /// session starts with fresh engine state.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear();
            behaviours.Clear();
            sorted = null;
            version++;
            destroyQueue.Clear();
            fixedAccumulator = 0;
            quitRequested = false;
            Time.Reset();
            Input.EndFrame();
            Physics2D.ResetSettings();
            EventSystems.EventSystem.current = null;
        }

        /// <summary>Bumped whenever objects or components come, go or move, to drop the caches.</summary>
        internal static int version;
        static int cachedVersion = -1;
        static List<GameObject> cachedObjects;
        static readonly Dictionary<Type, Array> cachedComponents = new Dictionary<Type, Array>();

        /// <summary>Every object in the scene, active or not, parents before children.</summary>
        internal static List<GameObject> AllObjects()
        {
            if (cachedVersion == version) return cachedObjects;
            cachedComponents.Clear();
            cachedObjects = new List<GameObject>();
            var stack = new Stack<Transform>(roots.Where(r => !r.isAsset).Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                cachedObjects.Add(t.gameObject);
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
            cachedVersion = version;
            return cachedObjects;
        }

        /// <summary>Every component of this type in the scene, active or not.</summary>
        internal static T[] All<T>()
        {
            List<GameObject> objects = AllObjects();
            Array a;
            if (!cachedComponents.TryGetValue(typeof(T), out a)) cachedComponents[typeof(T)] = a = objects.SelectMany(g => g.GetComponents<T>()).ToArray();
            return (T[])a;
        }

        internal static void Register(MonoBehaviour b) { behaviours.Add(b); sorted = null; }

        internal static MethodInfo Message(Type t, string name)
        {
            Dictionary<string, MethodInfo> table;
            if (!messages.TryGetValue(t, out table)) messages[t] = table = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (table.TryGetValue(name, out m)) return m;
            for (Type k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return table[name] = m;
        }

        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Message(b.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Only a Start method that returns IEnumerator is run as a coroutine here. Unity
                // also runs other message methods that return IEnumerator, such as the collision
                // and trigger messages, as coroutines.
                if (result is IEnumerator && m.ReturnType == typeof(IEnumerator) && name == "Start") b.StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Sends a message to every enabled script on an active object.</summary>
        public static void SendToObject(GameObject g, string name, object arg)
        {
            if (!g || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                if (b.enabledValue && b.awoken) Send(b, name, arg);
        }

        /// <summary>Runs Awake and OnEnable, or OnDisable, on whatever changed state under this object.</summary>
        internal static void Refresh(GameObject g)
        {
            if (ReferenceEquals(g, null) || g.destroyed) return;
            bool active = g.activeInHierarchy;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                if (b.destroyed || g.destroyed) return;
                bool shouldBeOn = active && b.enabledValue && g.activeInHierarchy;
                if (shouldBeOn && !b.onEnableCalled) { b.onEnableCalled = true; Send(b, "OnEnable"); }
                else if (!shouldBeOn && b.onEnableCalled) { b.onEnableCalled = false; Send(b, "OnDisable"); }
                if (!g.activeInHierarchy) b.StopAllCoroutines();
            }
            foreach (Transform child in g.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void QueueDestroy(Object o, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(o, at)); }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToArray()) DestroyNow(c);
                g.transform.AttachTo(null);
                roots.Remove(g);
                g.destroyed = true;
                return;
            }
            Component comp = (Component)o;
            MonoBehaviour b = comp as MonoBehaviour;
            if (b != null)
            {
                if (b.onEnableCalled) { b.onEnableCalled = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
                b.StopAllCoroutines();
                behaviours.Remove(b);
                sorted = null;
            }
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
            version++;
        }

        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static int Order(MonoBehaviour b)
        {
            int o;
            if (!orders.TryGetValue(b.GetType(), out o))
            {
                var a = (DefaultExecutionOrder)Attribute.GetCustomAttribute(b.GetType(), typeof(DefaultExecutionOrder));
                orders[b.GetType()] = o = a != null ? a.order : 0;
            }
            return o;
        }

        static MonoBehaviour[] sorted;
        static MonoBehaviour[] Live()
        {
            if (sorted == null) sorted = behaviours.OrderBy(Order).ToArray();
            return sorted.Where(b => b.onEnableCalled && !b.destroyed).ToArray();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Live())
                if (!b.started && b.onEnableCalled && !b.destroyed) { b.started = true; Send(b, "Start"); }
        }

        static void Phase(string name)
        {
            foreach (MonoBehaviour b in Live())
                if (b.started && b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, name);
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (c.done || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                    if (ready(c)) c.Advance();
                }
                b.coroutines.RemoveAll(c => c.done);
            }
        }

        /// <summary>Advances the game by one frame.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                Phase("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            RunStarts();
            Phase("Update");
            RunCoroutines(c => c.ReadyInUpdate());
            Phase("LateUpdate");
            GUI.BeginFrame();
            Phase("OnGUI");
            foreach (Camera cam in Camera.allCameras) if (cam.isActiveAndEnabled) SendToObject(cam.gameObject, "OnPostRender", null);
            inEndOfFrame = true;
            RunCoroutines(c => c.waiting is WaitForEndOfFrame && c.yieldFrame <= Time.frameCount);
            inEndOfFrame = false;
            // Queued Destroy requests whose time has come are carried out here, after OnGUI,
            // rendering and end-of-frame coroutines. Unity carries out a delayed Object.Destroy
            // after the current Update loop, before rendering.
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waiting;
        internal int yieldFrame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { stack.Push(routine); }

        internal bool ReadyInUpdate()
        {
            if (waiting is WaitForEndOfFrame) return false;
            if (waiting is Coroutine) return ((Coroutine)waiting).done;
            if (yieldFrame >= Time.frameCount) return false;
            return !(waiting is WaitForSeconds) || Time.time >= resumeAt;
        }

        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                waiting = y;
                yieldFrame = Time.frameCount + (PlayerLoop.inEndOfFrame && y is WaitForEndOfFrame ? 1 : 0);
                if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 of a second, scaled by timeScale, whatever real time has
        /// passed. Unity measures the real time between frames instead.
        /// </summary>
        public const float frameTime = 1f / 60f;
        static float scaledDelta;
        static float frameTimeNow;
        /// <summary>Inside the fixed step this is the fixed step's time, as in the engine.</summary>
        public static float time { get { return PlayerLoop.inFixedStep ? fixedTime : frameTimeNow; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static int frameCount { get; private set; }
        public static float deltaTime { get { return PlayerLoop.inFixedStep ? fixedDeltaTime : scaledDelta; } }
        /// <summary>
        /// Always 1/60, ignoring timeScale and real elapsed time. In Unity, unscaledDeltaTime is
        /// the real time the last frame took.
        /// </summary>
        public static float unscaledDeltaTime { get { return frameTime; } }

        internal static void BeginFrame()
        {
            frameCount++;
            scaledDelta = frameTime * timeScale;
            frameTimeNow += scaledDelta;
        }

        internal static void Reset() { frameTimeNow = 0; fixedTime = 0; timeScale = 1; frameCount = 0; scaledDelta = 0; }
    }

    public enum KeyCode { None, Escape, X, Space, Return, Mouse0 }

    /// <summary>Keys, mouse and named buttons, set by the host for the coming frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static bool mouseDown;
        public static Vector3 mousePosition;

        /// <summary>Presses a key for one frame: down and up in the same frame.</summary>
        public static void PressKey(KeyCode k) { down.Add(k); up.Add(k); }
        public static void PressButton(string name) { buttonsDown.Add(name); }
        public static void Click(Vector2 screenPoint) { mousePosition = screenPoint; mouseDown = true; }

        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetKey(KeyCode k) { return held.Contains(k) || down.Contains(k); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        /// <summary>
        /// Only button 0 can report a press here. Unity also reports buttons 1 and 2 (right and
        /// middle).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool anyKey { get { return down.Count > 0 || held.Count > 0 || mouseDown; } }

        internal static void EndFrame() { down.Clear(); up.Clear(); buttonsDown.Clear(); mouseDown = false; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        /// <summary>
        /// Only the width and height are kept; fullscreen and refreshRate are ignored. Unity
        /// applies all of them to the display.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen, int refreshRate) { width = w; height = h; }
    }

    public static class Application
    {
        /// <summary>The folder named by the environment setting GAME_DATA_DIR, else ./save.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                p = string.IsNullOrEmpty(p) ? Path.Combine(Environment.CurrentDirectory, "save") : p;
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Only sets quitRequested for the host to read, and the loop keeps running. A Unity player
        /// shuts down and sends OnApplicationQuit.
        /// </summary>
        public static void Quit() { PlayerLoop.quitRequested = true; }
    }

    /// <summary>Kept as key=value lines in persistentDataPath/prefs.txt.</summary>
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        public static Dictionary<string, string> Read(string file)
        {
            var d = new Dictionary<string, string>();
            if (System.IO.File.Exists(file))
                foreach (string line in System.IO.File.ReadAllLines(file))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) d[line.Substring(0, i)] = line.Substring(i + 1);
                }
            return d;
        }

        public static void Write(string file, string key, string value)
        {
            Dictionary<string, string> d = Read(file);
            d[key] = value;
            System.IO.File.WriteAllLines(file, d.Select(p => p.Key + "=" + p.Value));
        }

        static string Get(string key) { string v; return Read(File).TryGetValue(key, out v) ? v : null; }
        public static int GetInt(string key, int def = 0) { int v; return int.TryParse(Get(key), out v) ? v : def; }
        public static float GetFloat(string key, float def = 0) { float v; return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : def; }
        /// <summary>
        /// Each Set rewrites prefs.txt on disk at once. Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { Write(File, key, value.ToString()); }
        public static void SetFloat(string key, float value) { Write(File, key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        /// <summary>
        /// Does nothing, because every Set call has already written the file.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the console unless the host points it elsewhere.</summary>
        public static Action<string> output = Console.WriteLine;
        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        /// <summary>
        /// Errors and warnings go to the same output as plain lines, told apart only by a text
        /// prefix. Unity logs them with their own log type.
        /// </summary>
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        /// <summary>
        /// Keeps only the first line of the stack trace. Unity logs the exception with its full
        /// stack trace.
        /// </summary>
        public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()); }
    }
}
