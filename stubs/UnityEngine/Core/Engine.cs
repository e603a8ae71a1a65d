// Stand-in for the Unity player loop (plain engine stand-in): EngineLoop runs frames; Engine keeps objects and dispatches messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;
namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each Frame call advances game time by this fixed step, whatever wall-clock time has
        /// passed; Unity measures the real time each frame took.
        /// </summary>
        public static float FrameDelta { get; set; } = 0.02f;
        public static event Action<float> PhysicsStep;
        public static event Action TweenUpdate;
        public static event Action AfterLateUpdate;
        public static event Action Resetting;

        public static void Frames(int n) { for (var i = 0; i < n; i++) Frame(); }
        public static void RunFor(float seconds) => Frames((int)Math.Ceiling(seconds / FrameDelta - 1e-4));

        /// <summary>
        /// One frame runs pending scene loads, queued Start calls, as many FixedUpdate and physics
        /// steps as the accumulated time allows, Update, due Invokes, coroutines, LateUpdate,
        /// end-of-frame coroutines, then due destroys; unlike Unity there is no rendering step, so
        /// end-of-frame coroutines resume right after LateUpdate.
        /// </summary>
        public static void Frame()
        {
            Engine.inFrame = true;
            try
            {
                Time.BeginFrame(FrameDelta);
                Input.BeginFrame();
                SceneManager.ProcessPending();
                Engine.phase = Engine.Phase.Start;
                Engine.RunStarts();
                Time.fixedAccum += Time.deltaTime;
                while (Time.fixedAccum >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0)
                {
                    Time.fixedAccum -= Time.fixedDeltaTime;
                    Time.fixedTimeD += Time.fixedDeltaTime;
                    Engine.phase = Engine.Phase.Fixed;
                    Time.inFixed = true;
                    Engine.Broadcast("FixedUpdate");
                    PhysicsStep?.Invoke(Time.fixedDeltaTime);
                    Time.inFixed = false;
                }
                Engine.phase = Engine.Phase.Update;
                Engine.Broadcast("Update");
                Engine.RunInvokes();
                Engine.RunCoroutines(Engine.Phase.Update);
                TweenUpdate?.Invoke();
                Engine.phase = Engine.Phase.Late;
                Engine.Broadcast("LateUpdate");
                AfterLateUpdate?.Invoke();
                Engine.RunCoroutines(Engine.Phase.EndOfFrame);
                Engine.phase = Engine.Phase.Destroy;
                Engine.ProcessDestroys();
            }
            finally { Time.inFixed = false; Engine.inFrame = false; Engine.phase = Engine.Phase.None; }
        }

        public static void Reset()
        {
            foreach (var go in Engine.all.ToArray())
            {
                go.destroyed = true;
                foreach (var c in go.comps) c.destroyed = true;
            }
            Engine.all.Clear(); Engine.live.Clear(); Engine.pendingStart.Clear(); Engine.invokes.Clear();
            Engine.coroutines.Clear(); Engine.destroyQueue.Clear();
            FrameDelta = 0.02f;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Resetting?.Invoke();
        }

        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            foreach (var g in Engine.Tree(go))
                foreach (var c in g.comps)
                {
                    c.enableSent = false;
                    if (c is MonoBehaviour mb)
                    {
                        Engine.live.Remove(mb); Engine.pendingStart.Remove(mb); mb.startQueued = false;
                        mb.StopAllCoroutines(); mb.CancelInvoke();
                    }
                }
            return go;
        }
    }

    internal static class Engine
    {
        internal enum Phase { None, Start, Fixed, Update, Late, EndOfFrame, Destroy }
        internal sealed class Invocation { public MonoBehaviour mb; public string name; public double due; }
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object o, double at)> destroyQueue = new List<(Object, double)>();
        internal static bool inFrame;
        internal static Phase phase;
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static object Create(Type t)
        {
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            var o = RuntimeHelpers.GetUninitializedObject(t);
            (o as Object)?.InitCore();
            return o;
        }

        internal static IEnumerable<GameObject> LiveObjects() { foreach (var g in all) if (g.Live) yield return g; }
        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.tr.children.ToArray()) foreach (var d in Tree(c.go)) yield return d;
        }
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive, bool includePrefabs = false)
        {
            foreach (var g in all.ToArray())
            {
                if (g.destroyed || g.dying || (!includePrefabs && !g.Live) || (!includeInactive && !g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (go.Effective != on) return;
                if (c.destroyed) continue;
                if (on) Activate(c);
                else
                {
                    Deactivate(c);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
            foreach (var ch in go.tr.children.ToArray())
            {
                if (go.Effective != on) return;
                if (ch.go.selfActive && !ch.go.destroyed) Propagate(ch.go, on);
            }
        }

        internal static void Activate(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    live.Add(mb);
                    Send(mb, "Awake");
                    if (mb.destroyed || !mb.go.Effective) return;
                }
                if (mb.enabledFlag && !mb.enableSent)
                {
                    mb.enableSent = true;
                    Send(mb, "OnEnable");
                    if (!mb.started && !mb.startQueued && !mb.destroyed) { mb.startQueued = true; pendingStart.Add(mb); }
                }
            }
            else
            {
                if (!c.awoken) { c.awoken = true; c.EngineAwake(); }
                if ((!(c is Behaviour b) || b.enabledFlag) && !c.enableSent && !c.destroyed) { c.enableSent = true; c.EngineEnable(); }
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!c.enableSent) return;
            c.enableSent = false;
            if (c is MonoBehaviour mb) Send(mb, "OnDisable"); else c.EngineDisable();
        }

        internal static void QueueDestroy(Object o, float t) => destroyQueue.Add((o, Time.timeD + t));

        internal static void ProcessDestroys()
        {
            for (var guard = 0; guard < 100 && destroyQueue.Count > 0; guard++)
            {
                var due = destroyQueue.Where(d => Time.Due(d.at)).ToList();
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => Time.Due(d.at));
                foreach (var d in due) if (Object.Alive(d.o)) DestroyNow(d.o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                var tree = Tree(g).ToList();
                foreach (var x in tree) x.dying = true;
                foreach (var x in tree)
                    foreach (var c in x.comps.ToArray())
                    {
                        Deactivate(c);
                        if (c is MonoBehaviour mb) StopOwned(mb);
                    }
                foreach (var x in tree)
                    foreach (var c in x.comps.ToArray()) EndComponent(c);
                g.tr.parentTr?.children.Remove(g.tr);
                foreach (var x in tree)
                {
                    x.destroyed = true;
                    foreach (var c in x.comps) c.destroyed = true;
                    all.Remove(x);
                }
            }
            else if (o is Component c)
            {
                Deactivate(c);
                if (c is MonoBehaviour mb) StopOwned(mb);
                EndComponent(c);
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void StopOwned(MonoBehaviour mb)
        {
            mb.StopAllCoroutines(); mb.CancelInvoke();
        }

        static void EndComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                live.Remove(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
                StopOwned(mb);
            }
            else c.EngineDestroy();
        }

        internal static void RunStarts()
        {
            for (var guard = 0; guard < 100 && pendingStart.Count > 0; guard++)
            {
                var batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var mb in batch)
                {
                    mb.startQueued = false;
                    if (!mb.destroyed && mb.enableSent && !mb.started) { mb.started = true; Send(mb, "Start"); }
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (var mb in live.ToArray())
                if (mb.started && mb.enableSent && !mb.destroyed) Send(mb, message);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time) =>
            invokes.Add(new Invocation { mb = mb, name = name, due = Time.timeD + Math.Max(0, time) });

        internal static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => Time.Due(i.due)).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
                invokes.Remove(inv);
                if (!Methods(inv.mb.GetType(), inv.name).Any(m => m.GetParameters().Length == 0))
                    Debug.LogError($"Trying to Invoke method: {inv.mb.GetType().Name}.{inv.name} couldn't be called.");
                else Send(inv.mb, inv.name);
            }
        }

        internal static void RunCoroutines(Phase p)
        {
            phase = p;
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) c.Stop();
                else if (c.Ready(p)) c.Step();
            }
        }

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var ms)) return ms;
            var found = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !found.Any(f => f.GetBaseDefinition() == m.GetBaseDefinition() || SameSig(f, m)))
                        found.Add(m);
            return methodCache[(type, name)] = found.ToArray();
        }
        static bool SameSig(MethodInfo a, MethodInfo b) => a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));

        // Calls a message on a MonoBehaviour (private too); an IEnumerator result runs as a coroutine. False when there is no such method.
        internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            var ms = Methods(mb.GetType(), name);
            if (ms.Length == 0) return false;
            // Any message whose method returns IEnumerator runs as a coroutine here, Update and
            // Awake included; Unity allows this only for some messages such as Start and logs an
            // error for Update.
            if (Call(mb, ms, name, arg, hasArg, out var r) && r is IEnumerator e && mb.go.Effective) Coroutine.Start(mb, e);
            return true;
        }

        static bool Call(MonoBehaviour mb, MethodInfo[] ms, string name, object arg, bool hasArg, out object result)
        {
            result = null;
            MethodInfo pick = null;
            object[] args = null;
            if (hasArg)
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; args = new[] { arg }; break; }
                }
            pick ??= ms.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (pick == null)
            {
                if (ms.Length > 0) Debug.LogError($"Failed to call function {name} of class {mb.GetType().Name}: the parameter does not match.");
                return false;
            }
            try { result = pick.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }
    }
}
