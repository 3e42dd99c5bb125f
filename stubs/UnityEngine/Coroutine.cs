// Stand-in for the Unity engine: coroutines and the things a coroutine can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running coroutine: a stack of IEnumerators (a yielded IEnumerator runs nested) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        object m_wait;
        int m_readyFrame;
        float m_resumeTime;

        internal Coroutine() { }

        /// <summary>Runs the routine up to its next wait.</summary>
        internal void Advance()
        {
            while (!m_done)
            {
                if (m_stack.Count == 0)
                {
                    m_done = true;
                    return;
                }
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                    m_done = true;
                    return;
                }
                if (m_done) return;
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_wait = y;
                m_readyFrame = y is WaitForEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                WaitForSeconds ws = y as WaitForSeconds;
                m_resumeTime = ws != null ? Time.time + ws.m_Seconds : 0f;
                return;
            }
        }

        internal bool IsReady(bool endOfFrame)
        {
            if ((m_wait is WaitForEndOfFrame) != endOfFrame || Time.frameCount < m_readyFrame) return false;
            if (m_wait is WaitForSeconds) return Time.time >= m_resumeTime;
            if (m_wait is WWW) return ((WWW)m_wait).isDone;
            if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).isDone;
            if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
            return true;
        }
    }

    /// <summary>An operation that finishes on a later frame (a scene load).</summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone exists here, while Unity's AsyncOperation also has progress, priority and
        /// allowSceneActivation.
        /// </summary>
        internal bool m_isDone;

        public bool isDone { get { return m_isDone; } }
    }
}
