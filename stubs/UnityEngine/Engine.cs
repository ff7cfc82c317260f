// Stand-in for the Unity engine's player loop: the scene list, frames of simulated time, the
// life-cycle messages found by reflection, Invoke timers, coroutines, Destroy and scene loading.
// The host program drives it. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal class Timer
        {
            public double time;
            public float rate;
            public Object owner;
            public string method;
            public Action action;
        }

        internal static List<GameObject> live = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<GameObject> built = new List<GameObject>();
        internal static bool building;
        internal static int frameCount;
        static readonly List<string> sceneNames = new List<string>();
        static readonly List<Action> sceneBuilders = new List<Action>();
        static int pendingLevel = -1;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Exceptions thrown by scripts; like the engine, the frame goes on after logging them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Forgets every object, timer, scene and setting, as a fresh start of the program.</summary>
        public static void Reset()
        {
            live.Clear(); pendingDestroy.Clear(); timers.Clear(); coroutines.Clear(); built.Clear();
            sceneNames.Clear(); sceneBuilders.Clear(); Errors.Clear();
            pendingLevel = -1; frameCount = 0; building = false;
            Time.Reset();
            Input.EndFrame();
            PlayerPrefs.Unload();
            Physics2D.Reset();
            LayerMask.Reset();
            EventSystem.current = null;
            Application.loadedLevel = 0;
        }

        /// <summary>Adds a scene; the order of registration gives the build index.</summary>
        public static void RegisterScene(string name, Action build)
        {
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        public static int SceneIndex(string name) { return sceneNames.IndexOf(name); }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= sceneBuilders.Count) throw new ArgumentException("Scene " + index + " is not registered");
            pendingLevel = index;
        }

        /// <summary>Loads a scene at once (the program's first scene); Application.LoadLevel waits for
        /// the end of the frame.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in live.ToList())
                if (!go.transform.root.gameObject.dontDestroyOnLoad && go.transform.parent == null) DestroyNow(go);
            Application.loadedLevel = index;
            Application.loadedLevelName = sceneNames[index];
            building = true;
            try { sceneBuilders[index](); }
            finally { building = false; }
            List<GameObject> created = built.ToList();
            built.Clear();
            foreach (GameObject go in created) Activate(go, false);
        }

        /// <summary>Takes an object and its children out of the scene: a prefab for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants())
            {
                t.gameObject.inScene = false;
                live.Remove(t.gameObject);
            }
            return root;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        public static void Step()
        {
            frameCount++;
            Time.Advance(FrameTime);
            // Physics runs once per frame with the frame's scaled delta, and FixedUpdate and
            // LateUpdate are never sent. Unity steps physics in fixedDeltaTime slices, possibly
            // several or none per frame, calling FixedUpdate on each, and sends LateUpdate after
            // Update.
            if (Time.deltaTime > 0f) Physics2D.Simulate(Time.deltaTime);
            List<MonoBehaviour> scripts = live.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in scripts)
            {
                if (!Runnable(mb) || mb.started) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in scripts)
                if (Runnable(mb) && mb.started) Call(mb, "Update");
            RunTimers();
            RunCoroutines(false);
            RunCoroutines(true);
            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadScene(level);
            }
            Input.EndFrame();
        }

        static bool Runnable(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledValue && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message such as Update on a script, if it has one, with the frame going on
        /// after an exception as in the engine.</summary>
        internal static void Call(Object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException, target, name); }
        }

        static void Report(Exception e, Object target, string name)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e);
        }

        internal static void Activate(GameObject root, bool withChildren = true)
        {
            if (building) return;
            IEnumerable<Transform> all = withChildren ? root.transform.SelfAndDescendants() : new[] { root.transform };
            foreach (Transform t in all.ToList())
            {
                if (!t.gameObject.inScene || !t.gameObject.activeInHierarchy) continue;
                foreach (Behaviour b in t.gameObject.GetComponents<Behaviour>()) AwakeAndEnable(b);
            }
        }

        internal static void AwakeAndEnable(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabledValue && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            coroutines.RemoveAll(c => c.owner.gameObject == go);
            if (!go.inScene) return;
            foreach (Behaviour b in go.GetComponents<Behaviour>())
                if (b.awoken && b.enabledValue) Call(b, "OnDisable");
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
                {
                    GameObject g = t.gameObject;
                    if (g.inScene && g.activeInHierarchy) Deactivate(g);
                    // Only OnDisable reaches destroyed scripts here. Unity also sends OnDestroy to
                    // each destroyed script.
                    g.destroyed = true;
                    g.inScene = false;
                    live.Remove(g);
                    foreach (Component c in g.components) c.destroyed = true;
                }
                go.transform.SetParent(null, false);
            }
            else if (obj is Component c)
            {
                // A component destroyed alone also gets no OnDestroy, unlike in Unity.
                if (c is Behaviour b && b.awoken && b.enabledValue && c.gameObject.inScene && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            timers.RemoveAll(t => t.owner == null);
        }

        internal static void Schedule(float delay, float rate, Object owner, Action action, string method = null)
        {
            timers.Add(new Timer { time = Time.timeValue + delay, rate = rate, owner = owner, action = action, method = method });
        }

        /// <summary>Runs an answer from outside the game, such as a store's, on the next frame.</summary>
        public static void NextFrame(Action action) { Schedule(FrameTime, -1f, new Object(), action); }

        internal static void ScheduleMethod(MonoBehaviour mb, string method, float delay, float rate)
        {
            Schedule(delay, rate, mb, () =>
            {
                if (FindMethod(mb.GetType(), method, 0) == null) Debug.Log("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
                else Call(mb, method);
            }, method);
        }

        /// <summary>Each due timer fires once a frame; a repeating one is due again rate seconds after
        /// its last due time.</summary>
        static void RunTimers()
        {
            foreach (Timer t in timers.ToList())
            {
                if (t.time > Time.timeValue || !timers.Contains(t)) continue;
                if (t.owner == null) { timers.Remove(t); continue; }
                if (t.rate >= 0f) t.time += t.rate;
                else timers.Remove(t);
                t.action();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e, c.owner, "coroutine"); more = false; }
            if (!more) return;
            c.waitingFor = c.routine.Current;
            c.resumeFrame = frameCount + 1;
            coroutines.Add(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null) { coroutines.Remove(c); continue; }
                bool ready = endOfFrame ? c.waitingFor is WaitForEndOfFrame
                    : c.waitingFor is WWW www ? www.isDone
                    : !(c.waitingFor is WaitForEndOfFrame) && frameCount >= c.resumeFrame;
                if (!ready) continue;
                coroutines.Remove(c);
                Advance(c);
            }
        }
    }
}
