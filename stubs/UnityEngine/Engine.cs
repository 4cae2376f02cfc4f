// Part of a plain stand-in for the Unity engine: the host API, the frame loop, lifecycle messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Frame advances time by exactly this step, unlike Unity, whose deltaTime follows
        /// real elapsed time.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        public static List<string> Records = new List<string>();
        public static bool QuitRequested;
        public static Vector3 MousePosition;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Behaviour> pendingStarts = new List<Behaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool building;
        internal static List<GameObject> deferred = new List<GameObject>();
        internal static double clock, fixedAccumulator;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int touchCount;
        internal static TouchPhase touchPhase;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // ---- host API ----
        public static void Record(string kind, string text) => Records.Add(kind + ": " + text);
        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void SetTouch(TouchPhase phase) { touchCount = 1; touchPhase = phase; }
        public static void ClearTouch() => touchCount = 0;

        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name, true);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        public static void Run(float seconds)
        {
            double end = clock + seconds - 1e-9;
            while (clock < end) Frame();
        }

        /// <summary>
        /// Unlike Unity's player loop, a frame here renders nothing and runs only when the host
        /// calls Frame or Run.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            clock += FrameTime;
            Time.time = (float)clock;
            Time.deltaTime = FrameTime;
            RunStarts();
            fixedAccumulator += FrameTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = FrameTime;
            RunStarts();
            Broadcast("Update");
            RunCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate");
            RunCoroutines(true);
            SceneManager.Process();
            RunDestroyQueue();
            keys.Clear();
        }

        // ---- messages ----
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
            return methods[(type, name)] = found;
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            var m = Method(c.GetType(), message);
            if (m != null) Call(c, m, arg);
        }

        internal static void Call(object target, MethodInfo m, object arg)
        {
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Fail(e, target.GetType().Name + "." + m.Name); }
        }

        internal static void Fail(Exception e, string where)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var site = e.TargetSite == null ? where : Describe(e.TargetSite);
            Record("exception", e.Message + " (" + e.GetType().Name + ") in " + where + (site == where ? "" : " at " + site));
        }

        // "Class.Method", seeing through compiler-generated iterator and lambda classes.
        internal static string Describe(MethodBase m)
        {
            if (m == null) return "?";
            var t = m.DeclaringType;
            string name = m.Name;
            for (; t != null && t.Name.StartsWith("<"); t = t.DeclaringType)
                if (!t.Name.StartsWith("<>")) name = t.Name.Substring(1, t.Name.IndexOf('>') - 1);
            if (name.StartsWith("<")) name = name.Substring(1, name.IndexOf('>') - 1);
            return t?.Name + "." + name;
        }

        static void Broadcast(string message)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || !go.Live) continue;
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b && b.onEnabled && b.started && !b.destroyed) Send(b, message);
            }
        }

        // Objects created in a Start start too, before the frame's physics and updates.
        static void RunStarts()
        {
            pendingStarts.RemoveAll(b => b.destroyed);
            var ready = pendingStarts.FindAll(b => b.onEnabled);
            foreach (var b in ready)
            {
                if (b.destroyed || !b.onEnabled) continue;
                pendingStarts.Remove(b);
                b.started = true;
                Send(b, "Start");
            }
            if (ready.Count > 0) RunStarts();
        }

        // ---- lifecycle ----
        internal static void SyncTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Sync(c);
            foreach (var child in go.tr.children.ToArray()) SyncTree(child.go);
        }

        internal static void Sync(Component c)
        {
            var go = c.go;
            if (c.destroyed || c.dying || !go.Live) return;
            bool active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                if (building) { if (!deferred.Contains(go)) deferred.Add(go); return; }
                c.awoken = true;
                if (c is Behaviour) Send(c, "Awake");
                if (c.destroyed || c.dying) return;
                active = go.activeInHierarchy;
            }
            if (!(c is Behaviour b)) return;
            bool want = active && c.awoken && b.enabled;
            if (want && !b.onEnabled)
            {
                b.onEnabled = true;
                if (!b.started && !b.startQueued) { b.startQueued = true; pendingStarts.Add(b); }
                Send(b, "OnEnable");
            }
            else if (!want && b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
            if (!active && c is MonoBehaviour mb) foreach (var co in mb.routines.ToArray()) Stop(co);
        }

        /// <summary>
        /// A Transform passed here is silently left alone, whereas Unity refuses to destroy it and
        /// logs an error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed || o.dying) return;
            if (o is GameObject g)
            {
                bool live = g.Live;
                var all = new List<GameObject>();
                Collect(g, all);
                foreach (var x in all) x.dying = true;
                foreach (var x in all) foreach (var c in x.components.ToArray()) Leave(c, live, "OnDisable");
                foreach (var x in all) foreach (var c in x.components.ToArray()) Leave(c, live, "OnDestroy");
                g.tr.parentT?.children.Remove(g.tr);
                foreach (var x in all)
                {
                    objects.Remove(x);
                    foreach (var c in x.components) c.destroyed = true;
                    x.destroyed = true;
                }
            }
            else if (o is Component c && !(c is Transform))
            {
                bool live = c.go.Live;
                c.dying = true;
                Leave(c, live, "OnDisable");
                Leave(c, live, "OnDestroy");
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var t in g.tr.children) Collect(t.go, all);
        }

        static void Leave(Component c, bool live, string message)
        {
            if (message == "OnDisable")
            {
                if (c is MonoBehaviour mb) foreach (var co in mb.routines.ToArray()) Stop(co);
                if (live && c.onEnabled) { c.onEnabled = false; Send(c, message); }
            }
            else if (live && c.awoken && c is Behaviour) Send(c, message);
        }

        static void RunDestroyQueue()
        {
            while (true)
            {
                var due = destroyQueue.FindAll(d => d.due <= clock + 1e-9);
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.due <= clock + 1e-9);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.due <= clock + 1e-9);
            invokes.RemoveAll(i => i.due <= clock + 1e-9);
            foreach (var (owner, name, _) in due)
            {
                if (owner.destroyed) continue;
                var m = Method(owner.GetType(), name);
                if (m == null) Record("error", "Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                else Call(owner, m, null);
            }
        }

        // ---- coroutines ----
        internal static void Stop(Coroutine co)
        {
            co.done = true;
            co.owner.routines.Remove(co);
        }

        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Fail(e, Describe(top.GetType().GetMethod("MoveNext", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))); Stop(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Stop(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = clock + w.seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                bool ready = co.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && Time.frameCount > co.frame && (co.wait switch
                    {
                        WaitForSeconds _ => clock >= co.resumeAt - 1e-9,
                        AsyncOperation op => op.isDone,
                        Coroutine other => other.done,
                        _ => true,
                    });
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    /// <summary>
    /// There is no timeScale, so scaled time and WaitForSeconds always run at full speed.
    /// </summary>
    public static class Time
    {
        public static float deltaTime = Engine.FrameTime;
        public static float time;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }
}
