// Stand-in for Unity's engine (UnityEngine): MonoBehaviour, its messages, coroutines and Invoke, and the frame loop (Engine). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        internal Messages msgs;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, 0) ?? Messages.Find(GetType(), methodName, 1);
            if (m == null) { Debug.LogError($"StartCoroutine: no method {methodName} on {GetType().Name}"); return null; }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Invocation { target = this, method = methodName, due = Time.t + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Invocation { target = this, method = methodName, due = Time.t + time, rate = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.target, this));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
        public bool IsInvoking() => Engine.invokes.Any(i => ReferenceEquals(i.target, this));
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => ReferenceEquals(i.target, this) && i.method == methodName);
    }

    // Unity messages of one class, found by name on its class chain (any access), cached per type.
    internal sealed class Messages
    {
        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        internal static Messages Of(Type t)
        {
            if (cache.TryGetValue(t, out var m)) return m;
            m = new Messages();
            foreach (var f in typeof(Messages).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)) f.SetValue(m, Find(t, f.Name, 0));
            return cache[t] = m;
        }

        internal static MethodInfo Find(Type t, string name, int args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args) return m;
            return null;
        }
    }

    // Unity's main-thread context: what an await started inside a frame continues with runs in a later frame, after Update.
    internal sealed class MainThread : SynchronizationContext
    {
        internal static readonly MainThread context = new MainThread();
        readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));

        internal void Run()
        {
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var p); n--)
            {
                try { p.Item1(p.Item2); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    internal sealed class Invocation
    {
        internal MonoBehaviour target;
        internal Animator animator;
        internal string method;
        internal double due;
        internal float rate;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => predicate();
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        double until = -1;
        public WaitForSecondsRealtime(float time) => seconds = time;
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.ut + seconds;
                if (Time.ut < until - 1e-6) return true;
                until = -1;
                return false;
            }
        }
    }

    // A running coroutine: a stack of nested IEnumerators, advanced until the next yield that has to wait.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        object wait;
        int frame;
        double until;

        internal bool Ready(bool endOfFrame)
        {
            if (done || wait is Coroutine || Time.frameCount < frame) return false;
            if (wait is WaitForEndOfFrame) return endOfFrame;
            return !endOfFrame && (wait is not WaitForSeconds || Time.t >= until - 1e-6);
        }

        internal void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Engine.EndCoroutine(this, false); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Engine.EndCoroutine(this, true); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator inner) { stack.Push(inner); continue; }
                if (y is Coroutine finished && finished.done) y = null;
                wait = y;
                frame = Time.frameCount + (y is WaitForEndOfFrame && Engine.inFrame ? 0 : 1);
                if (y is WaitForSeconds w) until = Time.t + w.seconds;
                if (y is Coroutine c) c.waiters.Add(this);
                return;
            }
        }

        internal void Wake() { wait = null; Advance(); }
    }

    // The frame loop of the stand-in: the host and the tests call Step/Run; nothing sleeps.
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static bool inFrame;
        internal static string pendingScene;

        /// <summary>Every root GameObject in the scene, DontDestroyOnLoad ones included.</summary>
        public static GameObject[] RootObjects => roots.ToArray();

        /// <summary>Unity's main-thread context: input handled between frames runs under it too.</summary>
        public static SynchronizationContext MainThreadContext => MainThread.context;

        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / Time.unscaledDeltaTime - 1e-3); n > 0; n--) Step();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            var outside = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(MainThread.context);
            Time.Advance();
            inFrame = true;
            foreach (var b in behaviours.ToArray())
                if (!b.started && Live(b)) { b.started = true; Call(b, b.msgs.Start); }
            // FixedUpdate runs exactly once per frame here whenever time is not paused. Unity runs
            // it on a fixed timestep, so it can run zero, one or several times in a frame.
            if (Time.timeScale > 0) Each(m => m.FixedUpdate);
            Each(m => m.Update);
            MainThread.context.Run();
            foreach (var c in coroutines.ToArray()) if (c.Ready(false)) c.Advance();
            foreach (var i in invokes.ToArray())
            {
                if (i.due > Time.t + 1e-6 || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                var m = Messages.Find(i.target.GetType(), i.method, 0);
                if (m == null) Debug.LogError($"Invoke: no method {i.method} on {i.target.GetType().Name}");
                else Call(i.target, m);
            }
            Each(m => m.LateUpdate);
            // OnGUI gets one call per frame here. Unity calls it once for each GUI event, with at
            // least a layout pass and a repaint pass every frame.
            Each(m => m.OnGUI);
            foreach (var c in coroutines.ToArray()) if (c.Ready(true)) c.Advance();
            inFrame = false;
            // Queued destroys take effect here, after the end-of-frame coroutines have resumed.
            // Unity carries out a delayed Destroy before rendering, so before any
            // WaitForEndOfFrame coroutine resumes.
            for (int i = 0; i < destroys.Count; i++)
                if (destroys[i].due <= Time.t + 1e-6) { var o = destroys[i].obj; destroys.RemoveAt(i--); DestroyNow(o); }
            if (pendingScene != null)
            {
                SceneManagement.SceneManager.activeName = pendingScene;
                pendingScene = null;
                foreach (var g in roots.ToArray()) if (!g.dontDestroy) DestroyNow(g);
                SceneManagement.SceneManager.Loaded();
            }
            SynchronizationContext.SetSynchronizationContext(outside);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabledValue && b.go.activeInHierarchy;
        static void Each(Func<Messages, MethodInfo> pick)
        {
            foreach (var b in behaviours.ToArray()) if (b.started && Live(b)) Call(b, pick(b.msgs));
        }

        // An exception in a message is logged and the frame goes on, as in Unity.
        internal static void Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null) return;
            // The method's return value is dropped. So a Start declared as IEnumerator, which
            // Unity runs as a coroutine, never has its body run here.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive) => roots.ToArray().SelectMany(g => g.Tree(includeInactive));

        internal static bool IsUi(Type t)
        {
            for (; t != null; t = t.BaseType) if (t == typeof(Canvas) || t.FullName == "UnityEngine.EventSystems.UIBehaviour") return true;
            return false;
        }

        // Awake on first activation, then OnEnable when enabled.
        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.msgs = Messages.Of(b.GetType());
                behaviours.Add(b);
                Call(b, b.msgs.Awake);
            }
            if (b.enabledValue && !b.enabledCalled && !b.destroyed && b.go.activeInHierarchy) { b.enabledCalled = true; Call(b, b.msgs.OnEnable); }
        }

        // The object has just become active in the hierarchy: its behaviours, then its children's.
        internal static void Activate(GameObject g)
        {
            if (g.isAsset) return;
            foreach (var c in g.components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is MonoBehaviour b && !b.destroyed) Wake(b);
            }
            // Each animation event is queued only once here, at activation, due after its time
            // divided by the animator's speed. Unity instead fires an event each time the playing
            // clip passes it, including on every loop.
            foreach (var a in g.components.OfType<Animator>().Where(a => a.enabledValue && g.activeInHierarchy))
                foreach (var e in a.events)
                    foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => Messages.Find(b.GetType(), e.functionName, 0) != null))
                        invokes.Add(new Invocation { target = b, animator = a, method = e.functionName, due = Time.t + e.time / a.speed, rate = -1 });
            foreach (var t in g.tr.children.ToArray()) if (t.go.activeSelfValue && g.activeInHierarchy) Activate(t.go);
        }

        internal static void Deactivate(GameObject g)
        {
            if (g.isAsset) return;
            invokes.RemoveAll(i => i.animator is not null && ReferenceEquals(i.animator.go, g));
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, _ => true);
                    if (b.enabledCalled) { b.enabledCalled = false; Call(b, b.msgs.OnDisable); }
                }
            foreach (var t in g.tr.children.ToArray()) if (t.go.activeSelfValue) Deactivate(t.go);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || b.destroyed || !b.go.activeInHierarchy) return;
            if (b.enabledValue) Wake(b);
            else if (b.enabledCalled) { b.enabledCalled = false; Call(b, b.msgs.OnDisable); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (owner.destroyed || owner.go.isAsset || !owner.go.activeInHierarchy)
            {
                Debug.LogError($"StartCoroutine: the game object '{owner.name}' is inactive, so the coroutine does not start");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.ToArray()) if (ReferenceEquals(c.owner, owner) && match(c)) EndCoroutine(c, false);
        }

        // A finished coroutine resumes the ones waiting for it at once; a stopped or failed one leaves them waiting.
        internal static void EndCoroutine(Coroutine c, bool finished)
        {
            if (c.done) return;
            c.done = true;
            coroutines.Remove(c);
            if (finished) foreach (var w in c.waiters.ToArray()) if (!w.done) w.Wake();
        }

        internal static void QueueDestroy(Object o, float t)
        {
            if (o is not null) destroys.Add((o, Time.t + Math.Max(t, 0)));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            switch (o)
            {
                case GameObject g when g.isAsset:
                    Debug.LogError($"Destroying an asset is not allowed: {g.name}");
                    break;
                case GameObject g:
                    if (g.activeInHierarchy) Deactivate(g);
                    Kill(g);
                    g.tr.Detach();
                    break;
                case Transform _:
                    Debug.LogError("A Transform cannot be destroyed; destroy its GameObject instead");
                    break;
                case Component c:
                    Kill(c);
                    c.go.components.RemoveAt(c.go.components.FindIndex(x => ReferenceEquals(x, c)));
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.components.ToArray()) Kill(c);
            foreach (var t in g.tr.children.ToArray()) Kill(t.go);
            g.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b, _ => true);
                invokes.RemoveAll(i => ReferenceEquals(i.target, b));
                if (b.enabledCalled) { b.enabledCalled = false; Call(b, b.msgs.OnDisable); }
                if (b.awoken) Call(b, b.msgs.OnDestroy);
                int i = behaviours.FindIndex(x => ReferenceEquals(x, b));
                if (i >= 0) behaviours.RemoveAt(i);
            }
            c.destroyed = true;
        }
    }
}
