// Stand-in for the Unity player loop: the hooks the host uses to build scenes, run frames and feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        // ---- scenes and assets (host)
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();
        public static string CurrentScene;

        // ---- input (host writes, Input/FingerGestures/UICamera read)
        public static Vector3 MousePosition;
        public static bool MouseHeld, MouseDown, MouseUp;          // Down/Up true for the one frame they happen
        public static readonly List<Vector2> Touches = new List<Vector2>(); // fingers on the screen now (0, 1 or 2)
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static Quaternion? Gyro;                             // null: no gyroscope
        public static int ScreenWidth = 1280, ScreenHeight = 720;

        // ---- counters
        public static int ErrorCount;
        public static int FrameCount;
        public static float GameTime;

        // ---- engine state
        internal static bool Suspended;
        internal static readonly List<GameObject> Objects = new List<GameObject>();   // creation order, incl. prefab assets
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour m, MethodInfo mi, float next, float rate)> repeats = new List<(MonoBehaviour, MethodInfo, float, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string loadName;
        static AsyncOperation loadOp;

        public static IEnumerable<GameObject> LiveObjects
        {
            get { for (int i = 0; i < Objects.Count; i++) if (!Objects[i].destroyed && !Objects[i].asset) yield return Objects[i]; }
        }

        public static void Reset()
        {
            foreach (var g in Objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            Objects.Clear(); DestroyQueue.Clear(); coroutines.Clear(); repeats.Clear();
            Suspended = false; loadName = null; loadOp = null;
            Prefabs.Clear(); Layers.Clear(); CurrentScene = null; Resources.Clear();
            MousePosition = default; MouseHeld = MouseDown = MouseUp = false;
            Touches.Clear(); KeysDown.Clear(); Gyro = null;
            ScreenWidth = 1280; ScreenHeight = 720;
            ErrorCount = 0; FrameCount = 0; GameTime = 0;
            PlayerPrefs.Reload();
            Random.Reseed();
        }

        public static void Build(Action build)
        {
            bool prev = Suspended;
            Suspended = true;
            try { build(); }
            finally { Suspended = prev; }
            if (prev) return;
            foreach (var g in Objects.ToArray())
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour m) Sync(m);
        }

        public static void AddPrefab(string path, GameObject root)
        {
            Prefabs[path] = root;
            void Mark(GameObject g) { g.asset = true; foreach (var k in g.transform.kids) Mark(k.gameObject); }
            Mark(root);
        }

        public static void LoadScene(string name)
        {
            DestroyNow(Objects.Where(g => !g.destroyed && !g.asset && !g.keep && g.transform.par is null).ToList<Object>());
            CurrentScene = name;
            if (SceneBuilders.TryGetValue(name, out var build)) Build(build);
            else Debug.LogError("Scene '" + name + "' couldn't be loaded");
        }

        internal static AsyncOperation LoadLevelAsync(string name)
        {
            loadName = name;
            return loadOp = new AsyncOperation();
        }

        /// <summary>
        /// Each call is one frame of fixed length Time.deltaTime, and only Start, Update,
        /// LateUpdate, repeating invokes and coroutines run in it; unlike Unity's loop,
        /// FixedUpdate, OnGUI and physics callbacks are never called here.
        /// </summary>
        public static void Frame()
        {
            FrameCount++;
            GameTime += Time.deltaTime;
            var mbs = new List<MonoBehaviour>();
            foreach (var g in Objects.ToArray())
                foreach (var c in g.comps) if (c is MonoBehaviour m) mbs.Add(m);
            foreach (var m in mbs) if (m.on && !m.started) RunStart(m);
            foreach (var m in mbs)
            {
                if (!m.on) continue;
                if (!m.started) RunStart(m);
                if (m.on) Call(m, "Update");
            }
            for (int i = 0; i < repeats.Count; i++)
            {
                var r = repeats[i];
                if (r.m.destroyed || GameTime < r.next - 1e-4f) continue;
                repeats[i] = (r.m, r.mi, r.next + r.rate, r.rate);
                if (r.m.gameObject.activeInHierarchy) Invoke(r.m, r.mi, null);
            }
            repeats.RemoveAll(r => r.m.destroyed);
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.owner.gameObject.activeInHierarchy) Step(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var m in mbs) if (m.on && m.started) Call(m, "LateUpdate");
            while (DestroyQueue.Count > 0)
            {
                var q = DestroyQueue.ToList();
                DestroyQueue.Clear();
                DestroyNow(q);
            }
            if (loadOp != null)
            {
                // Progress follows a fixed ramp, not real load work: 0.3, 0.6 and then 0.9
                // (clamped by Min) over three frames, and on the fourth frame 0.9 is at least
                // 0.85, so the scene loads and the operation reports 1 and done.
                if (loadOp.prog < 0.85f) loadOp.prog = Mathf.Min(0.9f, loadOp.prog + 0.3f);
                else
                {
                    var op = loadOp;
                    loadOp = null;
                    LoadScene(loadName);
                    op.prog = 1f;
                    op.done = true;
                }
            }
            MouseDown = MouseUp = false;
            KeysDown.Clear();
        }

        // ---- lifecycle
        static void RunStart(MonoBehaviour m)
        {
            m.started = true;
            if (Call(m, "Start") is IEnumerator e) StartCoroutine(m, e);
        }

        internal static void SyncTree(GameObject g)
        {
            if (Suspended) return;
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) Sync(m);
            foreach (var k in g.transform.kids.ToArray()) SyncTree(k.gameObject);
        }

        // Brings a behaviour's callbacks in line with its object's state: Awake once when first active, then OnEnable/OnDisable.
        internal static void Sync(MonoBehaviour m)
        {
            if (Suspended || m.destroyed) return;
            var g = m.gameObject;
            bool act = !g.asset && g.activeInHierarchy;
            if (!act) StopCoroutines(m);
            if (act && !m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
                act = !m.destroyed && g.activeInHierarchy;
            }
            bool want = act && m.en;
            if (want && !m.on) { m.on = true; Call(m, "OnEnable"); }
            else if (!want && m.on) { m.on = false; Call(m, "OnDisable"); }
        }

        internal static void DestroyNow(List<Object> objs)
        {
            var gos = new List<GameObject>();
            var comps = new List<Component>();
            void Flatten(GameObject g) { gos.Add(g); foreach (var k in g.transform.kids) Flatten(k.gameObject); }
            foreach (var o in objs)
            {
                if (!o) continue;
                if (o is GameObject g) Flatten(g);
                else if (o is Component c) { if (!(c is Transform)) comps.Add(c); }
                else o.destroyed = true;
            }
            foreach (var g in gos) comps.AddRange(g.comps);
            comps = comps.Distinct().ToList();
            foreach (var c in comps)
                if (c is MonoBehaviour m && m.on) { m.on = false; Call(m, "OnDisable"); }
            foreach (var c in comps)
                if (c is MonoBehaviour m && m.awoken && !m.destroyed) { m.awoken = false; Call(m, "OnDestroy"); }
            foreach (var c in comps) { c.destroyed = true; c.gameObject.comps.Remove(c); }
            foreach (var g in gos) { g.destroyed = true; g.transform.par?.kids.Remove(g.transform); }
            foreach (var co in coroutines) if (co.owner.destroyed) co.done = true;
            coroutines.RemoveAll(c => c.done);
            repeats.RemoveAll(r => r.m.destroyed);
            Objects.RemoveAll(g => g.destroyed);
        }

        // ---- reflection calls
        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var mi)) return mi;
            for (var k = t; k != null && mi == null && !Object.IsCore(k); k = k.BaseType)
                mi = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(t, name)] = mi;
        }

        internal static object Call(MonoBehaviour m, string name)
        {
            var mi = Method(m.GetType(), name);
            return mi == null ? null : Invoke(m, mi, null);
        }

        internal static object Invoke(object target, MethodInfo mi, object[] args)
        {
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            return null;
        }

        static void LogException(Exception e)
        {
            var top = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (top != null ? " | " + top : ""));
        }

        // ---- coroutines and repeating invokes
        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator e)
        {
            if (e == null) return null;
            if (!m.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = m };
            co.stack.Push(e);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var co in coroutines) if (co.owner == m) co.done = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.wait != null)
                {
                    if (!Ready(co)) return;
                    co.wait = null;
                }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    foreach (var x in coroutines.ToArray()) if (x.wait == co && !x.done) Step(x);   // `yield return coroutine` resumes as it ends
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator sub) { co.stack.Push(sub); continue; }
                co.wait = y ?? co;
                co.waitFrame = FrameCount;
                if (y is WaitForSeconds w) co.waitUntil = GameTime + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (FrameCount <= co.waitFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return GameTime >= co.waitUntil - 1e-4f;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c == co || c.done;
                case IYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        internal static void Repeat(MonoBehaviour m, string name, float time, float rate)
        {
            var mi = Method(m.GetType(), name);
            if (mi == null) Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + name + " couldn't be called.");
            else repeats.Add((m, mi, GameTime + time, rate > 0 ? rate : float.PositiveInfinity));
        }
    }
}
