// Stand-in for the Unity engine: UnityEvent/UnityAction (runtime listeners plus scene-wired persistent calls by method name).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;

        // Calls methodName on target: with the fixed argument if one was wired, else with the event's own argument
        // if the method takes one, else without arguments (a one-parameter method then gets its default).
        internal void Invoke(object eventArg, bool hasEventArg)
        {
            if (target == null) return;
            object arg = argument ?? (hasEventArg ? eventArg : null);
            MethodInfo with = null, without = null;
            for (var t = target.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || m.ContainsGenericParameters) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && without == null) without = m;
                    else if (ps.Length == 1 && with == null && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg) || (arg is IConvertible && ps[0].ParameterType.IsPrimitive))) with = m;
                }
            MethodInfo call = arg != null ? with ?? without : without ?? with;
            if (call == null) throw new MissingMethodException(target.GetType().Name, methodName);
            object[] args = null;
            if (call.GetParameters().Length == 1)
            {
                var pt = call.GetParameters()[0].ParameterType;
                args = new[] { arg == null ? (pt.IsValueType ? Activator.CreateInstance(pt) : null) : pt.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, pt) };
            }
            try { call.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName, object argument = null)
            => persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        protected void InvokePersistent(object arg, bool hasArg) { foreach (var c in persistentCalls.ToArray()) c.Invoke(arg, hasArg); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        UnityAction calls;
        /// <summary>
        /// Unity's UnityEvent also has AddListener and RemoveListener; this stub's no-argument
        /// event has neither, so its calls field is never set and only persistent calls run.
        /// </summary>
        public void Invoke() { InvokePersistent(null, false); calls?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void RemoveListener(UnityAction<T0> call) { calls -= call; }
        public void Invoke(T0 arg0) { InvokePersistent(arg0, true); calls?.Invoke(arg0); }
    }
}
