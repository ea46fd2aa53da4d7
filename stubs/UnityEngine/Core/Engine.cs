// Stand-in for the Unity engine: the player loop (stand-in-only Engine entry the host calls), message dispatch and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static int suspend;
        internal static bool inFrame, endPhase;
        internal static string pendingScene;

        public static readonly List<Exception> errors = new List<Exception>();
        public static event Action<float> fixedTick;
        public static event Action<float> tick;

        internal sealed class Invocation
        {
            public MonoBehaviour owner; public string method; public double time; public float repeat; public int minFrame; public bool cancelled;
        }

        public static void Frame(float dt = 1f / 60f)
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                // Unity caps deltaTime at Time.maximumDeltaTime, a third of a second by default,
                // and that cap also bounds the fixed steps per frame. Here any dt is used whole,
                // so the loop below runs every fixed step that fits in it.
                Time.s_Delta = dt * Time.timeScale;
                Time.s_Time += Time.s_Delta;
                Input.BeginFrame();
                foreach (var c in On()) if (c.m_On && !c.m_Started) { c.m_Started = true; Send(c, "Start", null, false); }
                while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
                {
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Time.inFixed = true;
                    try
                    {
                        foreach (var c in On()) if (c.m_On && c.m_Started) Send(c, "FixedUpdate", null, false);
                        Raise(fixedTick, Time.fixedDeltaTime);
                    }
                    finally { Time.inFixed = false; }
                }
                foreach (var c in On()) if (c.m_On && c.m_Started) Send(c, "Update", null, false);
                RunInvokes();
                RunRoutines(false);
                Raise(tick, Time.s_Delta);
                foreach (var c in On()) if (c.m_On && c.m_Started) Send(c, "LateUpdate", null, false);
                endPhase = true;
                RunRoutines(true);
                endPhase = false;
                RunDestroyQueue();
                inFrame = false;
                if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
                PlayerPrefs.Save();
            }
            finally { inFrame = false; endPhase = false; }
        }

        public static void Step(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 60f - 1e-3);
            for (int i = 0; i < n; i++) Frame(1f / 60f);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (var c in On()) if (c.m_On) Send(c, "OnApplicationPause", paused, true);
            if (paused) PlayerPrefs.Save();
        }

        public static GameObject NewPrefab(string name)
        {
            var g = new GameObject(name);
            g.m_Asset = true;
            return g;
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.m_Destroyed && ReferenceEquals(g.transform.m_Parent, null)) DestroyNow(g);
            objects.Clear(); components.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear();
            pendingScene = null; suspend = 0; errors.Clear();
            Time.Reset(); Input.Reset(); Resources.Reset(); SceneManager.Reset();
            Application.openedURLs.Clear(); Application.quitCalled = false;
        }

        // ---- internals ----
        internal static bool IsLive(GameObject g) => !Object.Dead(g) && !g.IsAsset;

        static Component[] On() => components.Where(c => c.m_On).ToArray();

        static void Raise(Action<float> ev, float dt)
        {
            if (ev == null) return;
            foreach (Action<float> h in ev.GetInvocationList())
                try { h(dt); } catch (Exception e) { Report(e, h.Method.DeclaringType?.Name + "." + h.Method.Name); }
        }

        internal static void Report(Exception e, string where)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            errors.Add(e);
            Console.Error.WriteLine("Exception in " + where + ": " + e);
        }

        internal static void RefreshTree(GameObject g)
        {
            if (suspend > 0) return;
            foreach (var c in g.m_Components.ToArray()) Refresh(c);
            foreach (var ch in g.transform.m_Children.ToArray()) RefreshTree(ch.gameObject);
        }

        internal static void Refresh(Component c)
        {
            if (suspend > 0 || c.m_Destroyed) return;
            var g = c.m_GameObject;
            bool active = IsLive(g) && g.activeInHierarchy;
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake", null, false);
                if (c.m_Destroyed) return;
                active = IsLive(g) && g.activeInHierarchy;
            }
            bool on = active && c.EnabledFlag;
            if (on != c.m_On)
            {
                c.m_On = on;
                Send(c, on ? "OnEnable" : "OnDisable", null, false);
            }
            if (!active && c is MonoBehaviour mb) foreach (var co in mb.m_Routines.ToArray()) StopRoutine(co);
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Methods(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var ms)) return ms;
            var l = new List<MethodInfo>();
            for (var b = t; b != null && b != typeof(Object); b = b.BaseType)
                foreach (var m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) l.Add(m);
            return methodCache[(t, name)] = l.ToArray();
        }
        internal static MethodInfo FindMethod(Type t, string name, bool withArg, object arg = null)
        {
            var ms = Methods(t, name);
            if (withArg)
                foreach (var m in ms)
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                }
            foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // Calls a message by name on one component; false when it has no such method.
        internal static bool Send(Component c, string name, object arg, bool withArg)
        {
            var m = FindMethod(c.GetType(), name, withArg, arg);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Report(e, c.GetType().Name + "." + name); }
            return true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.s_Time + Math.Max(0f, time), repeat = repeat, minFrame = Time.frameCount + 1 });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.cancelled || Object.Dead(i.owner) || Time.frameCount < i.minFrame || Time.s_Time + 1e-6 < i.time) continue;
                if (i.owner.m_GameObject == null || !IsLive(i.owner.m_GameObject)) { i.cancelled = true; continue; }
                if (i.repeat < 0) i.cancelled = true;
                else if (i.repeat == 0) i.minFrame = Time.frameCount + 1;
                else i.time += i.repeat;
                if (!Send(i.owner, i.method, null, false))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            invokes.RemoveAll(i => i.cancelled || Object.Dead(i.owner));
        }

        internal static void StopRoutine(Coroutine co)
        {
            co.done = true;
            co.owner?.m_Routines.Remove(co);
        }

        internal static void StepRoutine(Coroutine co)
        {
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex, co.owner.GetType().Name + " coroutine"); StopRoutine(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { StopRoutine(co); return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.endOfFrame = y is WaitForEndOfFrame;
                co.readyFrame = co.endOfFrame && inFrame && !endPhase ? Time.frameCount : Time.frameCount + 1;
                co.readyTime = y is WaitForSeconds w ? Time.s_Time + w.m_Seconds : 0;
                return;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var co in routines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame || Time.frameCount < co.readyFrame || Time.s_Time + 1e-6 < co.readyTime) continue;
                if (co.wait is Coroutine child && !child.done) continue;
                StepRoutine(co);
            }
            routines.RemoveAll(co => co.done);
        }

        static void RunDestroyQueue()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroyQueue.Where(p => p.Value <= Time.s_Time + 1e-6).ToArray();
                if (due.Length == 0) break;
                destroyQueue.RemoveAll(p => p.Value <= Time.s_Time + 1e-6);
                foreach (var p in due) if (!Object.Dead(p.Key)) DestroyNow(p.Key);
            }
            objects.RemoveAll(g => g.m_Destroyed);
            components.RemoveAll(c => c.m_Destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Collect(g, all);
                foreach (var x in all) foreach (var c in x.m_Components.ToArray()) if (c.m_On) { c.m_On = false; Send(c, "OnDisable", null, false); }
                foreach (var x in all) foreach (var c in x.m_Components.ToArray()) Kill(c);
                g.transform.m_Parent?.m_Children.Remove(g.transform);
                g.transform.m_Parent = null;
                foreach (var x in all) x.m_Destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (c.m_On) { c.m_On = false; Send(c, "OnDisable", null, false); }
                Kill(c);
                c.m_GameObject?.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }
        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var ch in g.transform.m_Children.ToArray()) Collect(ch.gameObject, all);
        }
        static void Kill(Component c)
        {
            if (c.m_Destroyed) return;
            if (c.m_Awoken) Send(c, "OnDestroy", null, false);
            if (c is MonoBehaviour mb) { foreach (var co in mb.m_Routines.ToArray()) StopRoutine(co); invokes.ForEach(i => { if (i.owner == mb) i.cancelled = true; }); }
            c.m_Destroyed = true;
        }

        internal static void LoadScene(string name)
        {
            if (inFrame) { pendingScene = name; return; }
            foreach (var g in objects.ToArray())
                if (!g.m_Destroyed && ReferenceEquals(g.transform.m_Parent, null) && !g.m_Asset && !g.m_Kept) DestroyNow(g);
            objects.RemoveAll(x => x.m_Destroyed);
            components.RemoveAll(x => x.m_Destroyed);
            SceneManager.SetActive(name);
        }
    }

    public static class Time
    {
        internal static double s_Time, s_FixedTime;
        internal static float s_Delta;
        internal static bool inFixed;
        public static float time => (float)(inFixed ? s_FixedTime : s_Time);
        public static float deltaTime => inFixed ? fixedDeltaTime : s_Delta;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
        internal static void Reset() { s_Time = s_FixedTime = 0; s_Delta = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }
}
