// Stands in for the Unity engine (part: MonoBehaviour, coroutines, script messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
                if (ReferenceEquals(co.m_Routine, routine)) co.Stop();
        }

        internal void StopAll()
        {
            foreach (Coroutine co in m_Coroutines.ToArray()) co.Stop();
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine co in m_Coroutines.ToArray())
                if (co.m_LastStepFrame != Time.frameCount) co.Step();
        }

        internal override void AfterClone()
        {
            m_Awoken = false;
            m_Started = false;
            m_Coroutines = new List<Coroutine>();
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator m_Routine;
        private readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private Coroutine m_WaitingOn;
        internal bool m_Done;
        internal int m_LastStepFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
        }

        internal void Step()
        {
            m_LastStepFrame = Time.frameCount;
            while (!m_Done && m_Stack.Count > 0)
            {
                if (m_WaitingOn != null)
                {
                    if (!m_WaitingOn.m_Done) return;
                    m_WaitingOn = null;
                }
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Messages.Report(e); Stop(); return; }
                if (m_Done) return; // stopped from inside
                if (!more) { m_Stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { m_Stack.Push((IEnumerator)cur); continue; }
                if (cur is Coroutine) { m_WaitingOn = (Coroutine)cur; continue; }
                // Unity holds a yielded wait instruction such as WaitForSeconds until its
                // condition is met, but here any such value waits exactly one frame.
                return; // null or anything else: resume next frame
            }
            if (!m_Done) Stop();
        }
    }

    /// <summary>Calls script messages (Awake, Start, Update, ...) found by name, as the engine does.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        private static readonly Type[] RenderImageArgs = { typeof(RenderTexture), typeof(RenderTexture) };
        private static readonly HashSet<string> RenderErrors = new HashSet<string>();

        internal static MethodInfo Find(Type type, string message)
        {
            Dictionary<string, MethodInfo> byName;
            if (!Cache.TryGetValue(type, out byName)) Cache[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(message, out m)) return m;
            Type[] args = message == "OnRenderImage" ? RenderImageArgs : Type.EmptyTypes;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            byName[message] = m;
            return m;
        }

        internal static void Send(object target, string message)
        {
            MethodInfo m = Find(target.GetType(), message);
            if (m == null) return;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        // The camera's image effects run (material values are set; Blit draws nothing). A failing effect is reported once.
        internal static void RenderImage(MonoBehaviour target, RenderTexture source)
        {
            MethodInfo m = Find(target.GetType(), "OnRenderImage");
            if (m == null) return;
            try { m.Invoke(target, new object[] { source, null }); }
            catch (TargetInvocationException e)
            {
                if (RenderErrors.Add(target.GetType().Name + e.InnerException.GetType().Name)) Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            string where = "";
            if (e.StackTrace != null)
            {
                string first = e.StackTrace.Split('\n')[0].Trim();
                where = " (" + first + ")";
            }
            EngineHost.Output("[log] " + e.GetType().Name + ": " + e.Message + where);
        }
    }
}
