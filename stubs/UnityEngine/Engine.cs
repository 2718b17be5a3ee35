// Stand-in for the Unity player loop. The host program (example/ or a test) registers scenes,
// loads the first one and steps frames; each frame runs Start, FixedUpdate, trigger checks,
// Update, the timed work of the asset stand-ins (UniRx, DOTween, iTween, web answers) and
// coroutines, in that order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStub
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
        internal static readonly List<Collider> colliders3D = new List<Collider>();
        static readonly List<Behaviour> startQueue = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Ticker> tickers = new List<Ticker>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<GameObject> created = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool loading;
        static (string name, bool additive, AsyncOperation op)? pending;

        /// <summary>Exceptions thrown by the game's messages and callbacks; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string ActiveScene { get; private set; } = "";
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        sealed class Ticker : IDisposable
        {
            public Func<bool> tick;
            public bool removed, isFixed;
            public void Dispose() => removed = true;
        }

        sealed class WaitUntilTime { public float time; }

        /// <summary>Clears every object, timer and saved setting path, for a new run.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (var o in objects) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); colliders2D.Clear(); colliders3D.Clear(); startQueue.Clear();
            coroutines.Clear(); tickers.Clear(); touching.Clear(); scenes.Clear(); created.Clear(); keysDown.Clear();
            Errors.Clear();
            pending = null; loading = false; ActiveScene = "";
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            Application.persistentDataPath = persistentDataPath;
            System.IO.Directory.CreateDirectory(persistentDataPath);
            Application.lastURL = null; Application.quitRequested = false;
            UnityEngine.Advertisements.Advertisement.initialized = false;
            PathologicalGames.PoolManager.Pools.Clear();
            HedgehogTeam.EasyTouch.EasyTouch.Clear();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            var op = new AsyncOperation();
            pending = (name, additive, op);
            return op;
        }

        static void DoLoad()
        {
            var (name, additive, op) = pending.Value;
            pending = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                op.isDone = true;
                return;
            }
            if (!additive)
                foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep && !o.destroyed).ToList()) Destroy(o);
            created.Clear();
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var o in created.ToList()) if (!o.destroyed && o.activeInHierarchy) WakeObject(o);
            if (!additive) ActiveScene = name;
            op.isDone = true;
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale for game time).</summary>
        public static void Step(float dt)
        {
            if (pending != null) DoLoad();
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.frameCount++;

            while (startQueue.Count > 0)
            {
                var queue = startQueue.ToList();
                startQueue.Clear();
                foreach (var b in queue)
                {
                    b.startQueued = false;
                    if (b.destroyed || b.started) continue;
                    if (!b.isActiveAndEnabled) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per Step, whatever dt is, while Unity runs it on a
            // fixed timestep that can give zero or several calls in one frame.
            RunBehaviours("FixedUpdate");
            RunTickers(true);
            CheckTriggers();
            // No LateUpdate is sent after Update here, though Unity calls LateUpdate on every
            // enabled behaviour after the Update pass.
            RunBehaviours("Update");
            RunTickers(false);
            RunCoroutines();
            keysDown.Clear();
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        static void RunBehaviours(string message)
        {
            foreach (var b in behaviours.ToList())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, message);
        }

        internal static IDisposable AddTicker(Func<bool> tick, bool isFixed = false)
        {
            var t = new Ticker { tick = tick, isFixed = isFixed };
            tickers.Add(t);
            return t;
        }

        static void RunTickers(bool isFixed)
        {
            foreach (var t in tickers.Where(t => t.isFixed == isFixed).ToList())
            {
                if (t.removed) continue;
                try { if (!t.tick()) t.removed = true; }
                catch (Exception e) { t.removed = true; Report(e); }
            }
            tickers.RemoveAll(t => t.removed);
        }

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException { InnerException: not null } tie) e = tie.InnerException;
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static void Send(Behaviour b, string message, params object[] args)
        {
            if (b is not MonoBehaviour) return;
            var m = FindMethod(b.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(b, args.Length == 0 ? null : args); }
            catch (Exception e) { Report(e); }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (loading) created.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is Collider2D c2) colliders2D.Add(c2);
            if (c is Collider c3) colliders3D.Add(c3);
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                if (!loading && c.gameObject.activeInHierarchy) Wake(b);
            }
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!b.destroyed && b.isActiveAndEnabled && !b.enabledSent)
            {
                b.enabledSent = true;
                Send(b, "OnEnable");
            }
            if (!b.started && !b.startQueued && b.enabledSent)
            {
                b.startQueued = true;
                startQueue.Add(b);
            }
        }

        static void WakeObject(GameObject o)
        {
            foreach (var b in o.components.OfType<Behaviour>().ToList())
                if (!b.destroyed && o.activeInHierarchy) Wake(b);
        }

        static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var c in root.transform.children.ToList())
                foreach (var g in Subtree(c.gameObject)) yield return g;
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (loading) return;
            foreach (var o in Subtree(go).ToList())
            {
                if (nowActive) { if (o.activeInHierarchy) WakeObject(o); }
                else Disable(o);
            }
        }

        static void Disable(GameObject o)
        {
            foreach (var b in o.components.OfType<Behaviour>().ToList())
                if (b.enabledSent)
                {
                    b.enabledSent = false;
                    Send(b, "OnDisable");
                }
        }

        internal static void EnableChanged(Behaviour b)
        {
            if (b.enabled) Wake(b);
            else if (b.enabledSent) { b.enabledSent = false; Send(b, "OnDisable"); }
        }

        /// <summary>
        /// Destruction takes effect at once: OnDisable and OnDestroy go out and the objects are
        /// marked destroyed during this call, whereas Unity's Object.Destroy waits until after the
        /// current frame's Update loop.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                var all = Subtree(g).ToList();
                foreach (var x in all) Disable(x);
                foreach (var x in all)
                    foreach (var b in x.components.OfType<Behaviour>().ToList())
                        if (b.awoken) Send(b, "OnDestroy");
                g.transform.parent = null;
                // What OnDestroy moved out of the hierarchy stays.
                foreach (var x in Subtree(g).ToList()) { x.destroyed = true; foreach (var c in x.components) Forget(c); }
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c && c is not Transform)
            {
                if (c is Behaviour b)
                {
                    if (b.enabledSent) Send(b, "OnDisable");
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b) behaviours.Remove(b);
            if (c is Collider2D c2) colliders2D.Remove(c2);
            if (c is Collider c3) colliders3D.Remove(c3);
        }

        internal static Object FindActive(Type t)
        {
            foreach (var o in objects)
                if (!o.destroyed && o.activeInHierarchy)
                    foreach (var c in o.components)
                        if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool was = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CloneTree(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && sc is not Transform) CopyFields(sc, (Component)pair.Value, map);
                copy.transform.localPosition = src.transform.position;
                copy.transform.localRotation = src.transform.rotation;
                copy.transform.localScale = src.transform.localScale;
            }
            finally { loading = was; }
            if (!was)
                foreach (var o in Subtree(copy).ToList()) if (o.activeInHierarchy) WakeObject(o);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(map.Count == 0 ? src.name + "(Clone)" : src.name) { tag = src.tag, active = src.active };
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = dst;
                dst.components.Add(n);
                Added(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(dst.transform, false);
                cc.transform.localPosition = child.localPosition;
                cc.transform.localRotation = child.localRotation;
                cc.transform.localScale = child.localScale;
            }
            return dst;
        }

        static readonly Assembly stubAssembly = typeof(Engine).Assembly;

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == stubAssembly || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (serialized) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines)
                if (co.owner == owner && co.name == name) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    var cur = top.Current;
                    if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                    co.wait = cur is WaitForSeconds w ? new WaitUntilTime { time = Time.time + w.seconds } : cur;
                    return;
                }
            }
            catch (Exception e) { Report(e); }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                // Any yield that is not WaitForSeconds, an AsyncOperation or a Coroutine resumes
                // on the next Step's coroutine pass, so WaitForEndOfFrame comes back one frame
                // later here, whereas Unity resumes it at the end of the same frame.
                bool ready = co.wait switch
                {
                    WaitUntilTime w => Time.time >= w.time,
                    AsyncOperation op => op.isDone,
                    Coroutine c => c.done,
                    _ => true,
                };
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Triggers ----

        static void CheckTriggers()
        {
            // Only trigger enters between 2D colliders are reported, and 3D colliders are never
            // checked, unlike Unity, which also sends OnTriggerStay2D and OnTriggerExit2D. Pairs
            // overlap with no Rigidbody2D and no layer check, whereas Unity needs a Rigidbody2D on
            // one side and applies the layer collision matrix.
            var live = colliders2D.Where(c => c.isActiveAndEnabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var t in live.Where(c => c.isTrigger))
                foreach (var c in live)
                {
                    if (c == t || c.isTrigger && c.GetHashCode() < t.GetHashCode()) continue;
                    if (!Collider2D.Overlap(t.WorldBox(), c.WorldBox())) continue;
                    now.Add((t, c));
                    if (touching.Contains((t, c))) continue;
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnTriggerEnter2D", c);
                    foreach (var b in c.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnTriggerEnter2D", t);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
