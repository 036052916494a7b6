// Stands in for the Unity engine (part: UnityEvent, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }

        /// <summary>
        /// Only listeners added by AddListener run; Unity also invokes persistent ones set in the
        /// Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction a in m_Listeners.ToArray())
            {
                try { a(); }
                catch (Exception e) { Messages.Report(e); }
            }
        }
    }
}
