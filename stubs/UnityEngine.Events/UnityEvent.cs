// Stand-in for UnityEngine.Events (UnityEvent<T0>, UnityAction<T0>): events holding runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners are runtime ones (AddListener); they are not copied by Instantiate.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();
        internal List<Delegate> Listeners => listeners ??= new List<Delegate>();
        internal void Add(Delegate d) => Listeners.Add(d);
        /// <summary>Calls each listener; an exception is logged and the rest still run, as Unity does.</summary>
        internal void Raise(Action<Delegate> call)
        {
            foreach (Delegate d in Listeners.ToList())
                try { call(d); } catch (Exception ex) { Engine.Report(ex); }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => Raise(d => ((UnityAction<T0>)d)(arg0));
    }
}
