// Stand-in for UnityEngine.Events (plain engine stand-in): UnityAction delegates and UnityEvent / UnityEvent<T> with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public abstract class UnityEventBase<TAction> where TAction : System.Delegate
    {
        /// <summary>
        /// Only runtime listeners are kept, with no way to remove them; Unity also offers
        /// RemoveListener and RemoveAllListeners.
        /// </summary>
        readonly List<TAction> _listeners = new List<TAction>();
        public void AddListener(TAction call) => _listeners.Add(call);
        protected TAction[] Listeners => _listeners.ToArray();
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var l in Listeners) l(); }
    }

    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var l in Listeners) l(arg0); }
    }
}
