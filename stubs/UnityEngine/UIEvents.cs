// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0> with runtime listeners
// (AddListener, RemoveListener, Invoke). Persistent listeners live in scene data, which is
// absent, so only listeners added from code are called.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public UnityEvent() { }

        public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }

        public void RemoveListener(UnityAction call)
        {
            int i = m_Calls.IndexOf(call);
            if (i >= 0) m_Calls.RemoveAt(i);
        }

        // Calls the listeners present when the event is raised, in the order they were added.
        public void Invoke()
        {
            UnityAction[] calls = m_Calls.ToArray();
            for (int i = 0; i < calls.Length; i++) calls[i]();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public UnityEvent() { }

        public void AddListener(UnityAction<T0> call) { if (call != null) m_Calls.Add(call); }

        public void RemoveListener(UnityAction<T0> call)
        {
            int i = m_Calls.IndexOf(call);
            if (i >= 0) m_Calls.RemoveAt(i);
        }

        public void Invoke(T0 arg0)
        {
            UnityAction<T0>[] calls = m_Calls.ToArray();
            for (int i = 0; i < calls.Length; i++) calls[i](arg0);
        }
    }
}
