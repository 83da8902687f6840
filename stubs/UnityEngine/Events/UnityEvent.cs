// Stand-in for Unity's events (UnityEngine.Events): UnityAction delegates and UnityEvent. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    // A listener set in the view (serialized, so clones keep it, pointing at their own objects): a method without
    // parameters, on the target or, when the target is a GameObject, on the first of its components that has it.
    [Serializable]
    public sealed class PersistentCall
    {
        public Object target;
        public string method;

        internal void Invoke()
        {
            var owners = target is GameObject g ? g.GetComponents<Component>() : new Object[] { target };
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var found = owners.Select(o => (o, m: o?.GetType().GetMethod(method, any, Type.EmptyTypes))).FirstOrDefault(x => x.m != null);
            if (found.m == null) Debug.LogError($"UnityEvent: no method {method} on {target}");
            else try { found.m.Invoke(found.o, null); } catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    // Runtime listeners are not serialized, so a clone starts with none; the view's persistent calls run first.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] protected readonly List<Delegate> listeners = new List<Delegate>();
        public List<PersistentCall> calls = new List<PersistentCall>();

        public void RemoveAllListeners() => listeners.Clear();
        protected void Add(Delegate call) => listeners.Add(call);
        protected void Remove(Delegate call) => listeners.RemoveAll(d => d.Equals(call));
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToArray()) call.Invoke();
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0)
        {
            // Persistent calls get no argument here, while Unity can bind a persistent call to
            // receive arg0.
            foreach (PersistentCall call in calls.ToArray()) call.Invoke();
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}
