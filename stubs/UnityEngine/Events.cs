// Stand-in for the Unity engine (not Unity): UnityEngine.Events (UnityAction, UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added while the host builds a scene or prefab count as inspector (persistent)
    // listeners: RemoveAllListeners keeps them and Instantiate copies them (re-pointed at the
    // clone when their target is inside the cloned hierarchy). Others are runtime listeners.
    public abstract class UnityEventBase
    {
        internal List<Delegate> persistent = new List<Delegate>();
        internal List<Delegate> runtime = new List<Delegate>();

        protected void Add(Delegate d)
        {
            if (d == null) return;
            if (Host.Building) persistent.Add(d); else runtime.Add(d);
        }
        protected void Remove(Delegate d)
        {
            int i = runtime.LastIndexOf(d);
            if (i >= 0) runtime.RemoveAt(i);
        }
        public void RemoveAllListeners() { runtime.Clear(); }
        protected List<Delegate> All()
        {
            var l = new List<Delegate>(persistent);
            l.AddRange(runtime);
            return l;
        }
        public int GetPersistentEventCount() { return persistent.Count; }
        public int RuntimeListenerCount { get { return runtime.Count; } }

        internal void CopyPersistent(UnityEventBase from, Func<object, object> map)
        {
            persistent.Clear();
            foreach (var d in from.persistent)
            {
                var target = d.Target;
                var mapped = target is Object ? map(target) : target;
                persistent.Add(ReferenceEquals(mapped, target) ? d : Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction a in All()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in All()) a(arg0); }
    }
}
