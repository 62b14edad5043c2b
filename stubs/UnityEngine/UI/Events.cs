// Stand-in for UnityEngine.Events (Unity engine): UnityEvent and UnityAction; listeners are kept and invoked in order, the scene's first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added at run time are kept outside the event's fields, so that a cloned object does not share them (as in Unity).
        static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> s_Calls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();
        internal List<Delegate> Calls { get { return s_Calls.GetOrCreateValue(this); } }
        public void RemoveAllListeners() { Calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        // The listeners that the scene sets (Unity's persistent calls): called first, and RemoveAllListeners leaves them.
        List<UnityAction> m_PersistentCalls = new List<UnityAction>();
        public void AddPersistentListener(UnityAction call) { m_PersistentCalls.Add(call); }
        public void AddListener(UnityAction call) { Calls.Add(call); }
        public void RemoveListener(UnityAction call) { Calls.Remove(call); }
        public void Invoke() { foreach (UnityAction a in m_PersistentCalls.Concat(Calls.Cast<UnityAction>()).ToArray()) a(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Calls.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls.ToArray()) a(arg0); }
    }
}
