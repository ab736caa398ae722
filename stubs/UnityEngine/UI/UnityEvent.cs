// Stand-in for UnityEngine.Events (Unity engine): UnityEvent, UnityEvent<T0> and the UnityAction delegates, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners run in the order they were added; those added or removed while the event runs
    // take effect from the next Invoke.
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized: a copied event starts without them.
        private List<Delegate> listeners;

        protected void Add(Delegate call)
        {
            if (listeners == null)
                listeners = new List<Delegate>();
            listeners.Add(call);
        }

        protected void Remove(Delegate call)
        {
            if (listeners != null)
                listeners.RemoveAll(d => d.Equals(call));
        }

        protected Delegate[] Listeners()
        {
            return listeners == null ? new Delegate[0] : listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }

        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in Listeners())
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Listeners())
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
