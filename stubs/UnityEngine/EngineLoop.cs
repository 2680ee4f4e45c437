// Host side of the engine stand-in: object registry, frame loop on a virtual clock, coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each Step advances the clock by exactly this fixed 1/30 s, whatever wall time passes,
        /// where Unity's frame time follows real time.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static string DataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "./data";
        public static Action<string> SceneLoader;
        public static string LoadedScene;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<(double, Object)> delayed = new List<(double, Object)>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Action> tickers = new List<Action>();
        static readonly ConcurrentQueue<Action> posts = new ConcurrentQueue<Action>();
        internal static string pendingScene;
        internal static double now;
        internal static int frame;

        public static void Reset(string dataFolder)
        {
            // The last run's end, as Unity ends an app: OnDestroy on its live behaviours (they unhook static events).
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyTree(go, go.activeSelf);
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); toDestroy.Clear(); delayed.Clear(); routines.Clear(); tickers.Clear();
            while (posts.TryDequeue(out _)) { }
            pendingScene = null; LoadedScene = null; now = 0; frame = 0;
            DataFolder = dataFolder;
            PlayerPrefs.Reload();
            Input.Clear();
            Application.ResetState();
            Debug.Errors.Clear();
        }

        public static void Post(Action a) { posts.Enqueue(a); }
        public static void AddTicker(Action a) { tickers.Add(a); }
        public static void RemoveTicker(Action a) { tickers.Remove(a); }

        public static void Step()
        {
            frame++;
            now += FrameTime;
            Input.NextFrame();
            for (int n = posts.Count; n > 0 && posts.TryDequeue(out var a); n--) Guard(a);
            foreach (var b in Behaviours())
                if (b.awoken && !b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e);
                }
            RunMessage("Update");
            foreach (var co in routines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
                else if (Ready(co)) Resume(co);
            }
            routines.RemoveAll(c => c.done);
            foreach (var t in tickers.ToArray()) Guard(t);
            RunMessage("LateUpdate");
            foreach (var d in delayed.ToArray()) if (d.Item1 <= now + 1e-6) { delayed.Remove(d); toDestroy.Add(d.Item2); }
            FlushDestroy();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (var go in objects.ToArray())
                    if (go.transform.parent == null && !go.dontDestroy && !go.prefab && (go.hideFlags & HideFlags.DontSave) == 0) DestroyNow(go);
                FlushDestroy();
                LoadedScene = scene;
                // Unity would build the new scene's objects; here that is left to SceneLoader, and
                // without one the new scene stays empty.
                SceneLoader?.Invoke(scene);
            }
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
        public static bool RunUntil(Func<bool> cond, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++) { if (cond()) return true; Step(); }
            return cond();
        }
        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void SendApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }
        public static void SendApplicationQuit() { Broadcast("OnApplicationQuit"); }
        static void Broadcast(string method, params object[] args)
        {
            foreach (var b in Behaviours()) if (b.awoken && !b.destroyed && b.go.activeInHierarchy) Call(b, method, args);
        }

        // A prefab object: kept out of the scene (no Find, no Update, no Awake, survives scene loads);
        // Instantiate of it gives a live scene copy.
        public static void MakePrefab(GameObject go) { go.prefab = true; }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy) foreach (var c in go.components) if (c is Behaviour b) list.Add(b);
            return list;
        }

        static void RunMessage(string method)
        {
            foreach (var b in Behaviours())
                if (b.started && !b.destroyed && b.isActiveAndEnabled && FindMethod(b.GetType(), method, 0) != null) Call(b, method);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string method)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = e, method = method };
            routines.Add(co);
            Resume(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return now >= co.until - 1e-6;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        static void Resume(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception ex) { co.done = true; Report(ex); return; }
            if (co.done) return;
            object w = co.routine.Current;
            if (w is IEnumerator ie) w = co.owner.StartCoroutine(ie);
            co.wait = w;
            co.frame = frame;
            if (w is WaitForSeconds s) co.until = now + s.seconds;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        // Instance method by name on the type or its bases (private included); argc -1 = 0 or 1 parameters.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (argc < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == argc));
            return methods[(type, name, argc)] = m;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (Exception ex) { Report(ex); return null; }
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception ex) { Report(ex); }
        }

        internal static void Report(Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            Debug.Errors.Add(ex.ToString());
            Console.Error.WriteLine("[exception] " + ex);
        }

        internal static void FlushDestroy()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                DestroyTree(go, go.activeInHierarchy);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                // Unity logs an error when told to destroy a Transform; this stub just returns.
                if (c is Transform) return;
                if (c is Behaviour b && b.awoken) Unhook(b, c.go.activeInHierarchy);
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray()) if (c is Behaviour b && b.awoken) Unhook(b, active);
            foreach (var ch in go.transform.children.ToArray()) DestroyTree(ch.go, active && ch.go.activeSelf);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        static void Unhook(Behaviour b, bool active)
        {
            if (active && b.enabledField) Call(b, "OnDisable");
            Call(b, "OnDestroy");
            if (b is MonoBehaviour m) m.StopAllCoroutines();
        }
    }
}
