// Stand-in for the Unity player loop, scenes, time and input: the one world that the host (the
// example program or a test) drives frame by frame through EngineHost. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: paths, output, the Android side, frames.</summary>
    public static class EngineHost
    {
        public static Action<string> OnLog = s => Console.WriteLine("log: " + s);
        public static Action<string> OnSound = s => Console.WriteLine("sound: " + s);
        /// <summary>An exception thrown by a script's message, coroutine or invoke.</summary>
        public static Action<Exception> OnException = e => Console.WriteLine("exception: " + e);
        /// <summary>Receives AndroidJavaObject calls: class name, method name, arguments.</summary>
        public static Func<string, string, object[], object> Android;
        /// <summary>Where the scenes are: a scene is the file &lt;name&gt;.json, an array of root views.</summary>
        public static string SceneFolder;

        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Forget();
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float deltaTime)
        {
            World.Frame(deltaTime);
        }

        /// <summary>Sends OnApplicationPause to every script on an active object.</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in World.behaviours.ToArray())
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                    World.Message(b, "OnApplicationPause", paused);
        }

        /// <summary>The key is reported released during the next frame.</summary>
        public static void KeyUp(KeyCode key)
        {
            Input.pending.Add(key);
        }

        /// <summary>The app's end: every object is destroyed and every loaded asset forgotten.</summary>
        public static void Quit()
        {
            World.Quit();
        }
    }

    internal static class World
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string pendingScene;
        internal static string activeScene = "";
        internal static long frame;
        internal static double time;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            go.activeSeen = go.activeInHierarchy;
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
        }

        /// <summary>Roots in creation order, each followed by its children in order.</summary>
        internal static IEnumerable<GameObject> ObjectsInOrder()
        {
            foreach (GameObject root in objects.ToArray())
            {
                if (root.destroyed || root.transform.parent != null) continue;
                foreach (GameObject go in Subtree(root)) yield return go;
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t)
            {
                list.Add(t.gameObject);
                foreach (Transform c in t.children.ToArray()) Walk(c);
            }
            Walk(root.transform);
            return list;
        }

        internal static bool IsPendingDestroy(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (toDestroy.Contains(t.gameObject)) return true;
            return false;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            EngineHost.OnException?.Invoke(e);
        }

        /// <summary>Calls a message by name on the most derived class that declares it.</summary>
        internal static void Message(Behaviour b, string name, params object[] args)
        {
            MethodInfo m = Messages.Find(b.GetType(), name, args.Length > 0);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.awoken || b.destroyed) return;
            b.awoken = true;
            Message(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
        }

        /// <summary>
        /// After an object's active flag or parent changed: wakes or enables what became active,
        /// disables what became inactive and ends its coroutines.
        /// </summary>
        internal static void RefreshActivation(GameObject root)
        {
            if (root.isAsset || root.destroyed) return;
            foreach (GameObject go in Subtree(root))
            {
                bool now = go.activeInHierarchy;
                if (now == go.activeSeen) continue;
                go.activeSeen = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Behaviour b) || b.destroyed) continue;
                    if (now)
                    {
                        if (!b.awoken) Wake(b);
                        else if (b.enabled) Message(b, "OnEnable");
                    }
                    else
                    {
                        if (b.awoken && b.enabled) Message(b, "OnDisable");
                        foreach (Coroutine co in coroutines)
                            if (co.owner == b) co.done = true;
                    }
                }
            }
        }

        /// <summary>Registers a new hierarchy in creation order, then wakes what is active.</summary>
        internal static void Adopt(GameObject root)
        {
            List<GameObject> all = Subtree(root);
            foreach (GameObject go in all)
            {
                objects.Add(go);
                foreach (Component c in go.components) RegisterComponent(c);
            }
            foreach (GameObject go in all)
            {
                go.activeSeen = go.activeInHierarchy;
                if (!go.activeSeen) continue;
                foreach (Component c in go.components.ToArray()) Wake(c);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            co.readyFrame = frame + 1;
            co.waitUntil = y is WaitForSeconds w ? time + w.seconds : 0;
            co.waitingOn = y is IEnumerator nested && !(y is CustomYieldInstruction) ? StartCoroutine(co.owner, nested) : y;
        }

        static bool Ready(Coroutine co)
        {
            if (frame < co.readyFrame || time + 1e-5 < co.waitUntil) return false;
            switch (co.waitingOn)
            {
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other == null || other.done;
                default: return true;
            }
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float delay, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, next = time + delay, rate = rate });
        }

        internal static void Frame(float dt)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            Time.time = (float)time;
            Input.released = new HashSet<KeyCode>(Input.pending);
            Input.pending.Clear();

            // Start, for every script that is about to have its first Update.
            for (bool again = true; again;)
            {
                again = false;
                foreach (Behaviour b in behaviours.ToArray())
                {
                    if (b.started || !b.awoken || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    again = true;
                    // A Start declared as returning IEnumerator is called and its result dropped,
                    // so its body never runs. Unity would run such a Start as a coroutine.
                    Message(b, "Start");
                }
            }
            // Update is the only per-frame message sent here. No FixedUpdate or LateUpdate pass is
            // made, though Unity's player loop has both.
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    Message(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation inv in invocations.ToArray())
            {
                while (!inv.owner.destroyed && inv.owner.gameObject.activeInHierarchy && time + 1e-5 >= inv.next)
                {
                    inv.next += Math.Max(inv.rate, 1e-3f);
                    MethodInfo m = Messages.Find(inv.owner.GetType(), inv.method, false);
                    try
                    {
                        m.Invoke(inv.owner, null);
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }
            invocations.RemoveAll(i => i.owner.destroyed);
            EndOfFrame();
            Input.released.Clear();
        }

        static void EndOfFrame()
        {
            ProcessDestroys();
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress jumps straight to 0.9 at the first end of frame, and the scene
                // activates at a later end of frame. Unity's progress instead rises over the
                // course of the load.
                if (op.progress < 0.9f)
                {
                    op.progress = 0.9f;
                }
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadSceneNow(op.sceneName);
                    op.Complete();
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
            if (immediate) ProcessDestroys();
        }

        static void ProcessDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                var gone = new List<Object>();
                foreach (Object obj in batch)
                {
                    if (obj.destroyed) continue;
                    if (obj is GameObject go)
                    {
                        foreach (GameObject g in Subtree(go))
                        {
                            bool active = g.activeInHierarchy;
                            foreach (Component c in g.components.ToArray()) Farewell(c, active);
                            gone.Add(g);
                            gone.AddRange(g.components);
                        }
                        go.transform.parent?.children.Remove(go.transform);
                    }
                    else if (obj is Component c)
                    {
                        Farewell(c, c.gameObject.activeInHierarchy);
                        c.gameObject.components.Remove(c);
                        gone.Add(c);
                    }
                    else
                    {
                        gone.Add(obj);
                    }
                }
                foreach (Object o in gone)
                {
                    o.destroyed = true;
                    if (o is GameObject g) objects.Remove(g);
                    if (o is Behaviour b) behaviours.Remove(b);
                }
                foreach (Coroutine co in coroutines)
                    if (co.owner.destroyed) co.done = true;
            }
        }

        static void Farewell(Component c, bool active)
        {
            if (!(c is Behaviour b) || !b.awoken || b.destroyed) return;
            if (active && b.enabled) Message(b, "OnDisable");
            Message(b, "OnDestroy");
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (!SceneExists(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { sceneName = name };
            loads.Add(op);
            return op;
        }

        static string ScenePath(string name)
        {
            return Path.Combine(EngineHost.SceneFolder ?? "", name + ".json");
        }

        static bool SceneExists(string name)
        {
            return EngineHost.SceneFolder != null && File.Exists(ScenePath(name));
        }

        /// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the scene.</summary>
        static void LoadSceneNow(string name)
        {
            if (!SceneExists(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) toDestroy.Add(go);
            ProcessDestroys();
            activeScene = name;
            foreach (GameObject root in Views.BuildScene(File.ReadAllText(ScenePath(name)))) Adopt(root);
        }

        internal static void Quit()
        {
            // The objects are destroyed without OnApplicationQuit being sent first, whereas Unity
            // sends it to scripts before the app ends.
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) toDestroy.Add(go);
            ProcessDestroys();
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invocations.Clear();
            loads.Clear();
            pendingScene = null;
            activeScene = "";
            time = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.pending.Clear();
            Input.released.Clear();
            Resources.Forget();
            PlayerPrefs.Forget();
        }
    }

    /// <summary>Finds and calls the scripts' messages and host messages by name.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The most derived declaration; one taking a value is preferred when one is given.</summary>
        internal static MethodInfo Find(Type type, string name, bool withValue)
        {
            var key = (type, name, withValue);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                found = ms.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? ms.FirstOrDefault();
            }
            cache[key] = found;
            return found;
        }

        internal static object Convert(object value, Type to)
        {
            if (value is string s && to != typeof(string) && to != typeof(object))
                return System.Convert.ChangeType(s, to, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>Calls the method, throwing what it throws.</summary>
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }
    }

    public static class Application
    {
        public static string dataPath { get; internal set; }
        public static string persistentDataPath { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>While false, progress stops at 0.9 and the scene waits.</summary>
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>Runs once the scene is active.</summary>
        public event Action<AsyncOperation> completed;

        /// <summary>
        /// A completed handler added after this call is never invoked here, whereas Unity calls a
        /// handler registered after completion at once.
        /// </summary>
        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            World.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return World.LoadSceneAsync(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = World.activeScene };
        }
    }
}
