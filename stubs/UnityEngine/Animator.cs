// Stands in for the Unity engine (part: Animator and state machine behaviours; no controller files: a played state is left on the next frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
        private int m_Pending;
        private bool m_HasPending;
        private int m_Current;
        private bool m_InState;
        private int m_EnteredFrame;

        public static int StringToHash(string name)
        {
            // FNV-1a: deterministic across runs.
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void Play(int stateNameHash)
        {
            m_Pending = stateNameHash;
            m_HasPending = true;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var found = new List<T>();
            foreach (StateMachineBehaviour b in m_Behaviours) if (b is T) found.Add((T)b);
            // With no behaviour of type T, this stub creates one and keeps it, while Unity only
            // returns the behaviours set on the controller's states.
            if (found.Count == 0)
            {
                T b = ScriptableObject.CreateInstance<T>();
                m_Behaviours.Add(b);
                found.Add(b);
            }
            return found.ToArray();
        }

        internal override void EngineTick()
        {
            if (!enabled) return;
            // A state entered in an earlier frame gets one update and then exits, as this stub has
            // no clips to keep it playing; Unity stays in a state for as long as its controller
            // says.
            if (m_InState && m_EnteredFrame != Time.frameCount)
            {
                m_InState = false;
                Notify(m_Current, 1);
                Notify(m_Current, 2);
            }
            if (m_HasPending)
            {
                if (m_InState) { m_InState = false; Notify(m_Current, 2); }
                m_HasPending = false;
                m_Current = m_Pending;
                m_InState = true;
                m_EnteredFrame = Time.frameCount;
                Notify(m_Current, 0);
            }
        }

        // 0 = enter, 1 = update, 2 = exit
        private void Notify(int hash, int kind)
        {
            AnimatorStateInfo info = new AnimatorStateInfo { shortNameHash = hash };
            foreach (StateMachineBehaviour b in m_Behaviours.ToArray())
            {
                try
                {
                    if (kind == 0) b.OnStateEnter(this, info, 0);
                    else if (kind == 1) b.OnStateUpdate(this, info, 0);
                    else b.OnStateExit(this, info, 0);
                }
                catch (Exception e) { Messages.Report(e); }
            }
        }

        internal override void AfterClone()
        {
            m_Behaviours = new List<StateMachineBehaviour>();
            m_HasPending = false;
            m_InState = false;
        }
    }
}
