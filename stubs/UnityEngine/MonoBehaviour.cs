// Part of the plain stand-in for the Unity engine: MonoBehaviour, coroutines, yield instructions, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Wait;
        internal double m_Until;
        internal int m_Frame;

        internal bool Ready(bool endOfFrame)
        {
            switch (m_Wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame && Time.frameCount > m_Frame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.timeD >= m_Until - 1e-6;
                case Coroutine c:
                    return !endOfFrame && c.m_Done;
                case WWW w:
                    return !endOfFrame && w.isDone;
                default:
                    return !endOfFrame && Time.frameCount > m_Frame;
            }
        }

        internal void Advance()
        {
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || m_Owner.m_Destroyed)
            {
                m_Done = true;
                m_Owner.m_Coroutines.Remove(this);
                return;
            }
            m_Wait = m_Routine.Current;
            m_Frame = Engine.inEndOfFrame ? Time.frameCount : Time.frameCount - (m_Wait is WaitForEndOfFrame ? 1 : 0);
            if (m_Wait is WaitForSeconds ws)
            {
                m_Until = Time.timeD + ws.m_Seconds;
            }
            else if (m_Wait is IEnumerator nested)
            {
                m_Wait = m_Owner.StartCoroutine(nested);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        /// <summary>
        /// A null routine is not rejected in this stub. On an active object its first MoveNext
        /// fails inside Advance, the exception is logged and a finished Coroutine is returned.
        /// Unity throws a NullReferenceException from StartCoroutine instead.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value != null);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Run(routine);
        }

        Coroutine Run(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = this, m_Routine = routine };
            m_Coroutines.Add(co);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in m_Coroutines)
            {
                c.m_Done = true;
            }
            m_Coroutines.Clear();
        }
    }
}
