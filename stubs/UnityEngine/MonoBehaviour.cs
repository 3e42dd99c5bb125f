// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts. Its messages (Awake,
// OnEnable, Start, Update, ...) are called by Lifecycle and EngineLoop; coroutines and Invoke run on
// the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_on;
        internal bool m_started;
        internal bool m_tornDown;

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (m_gameObject == null || !m_gameObject.activeInHierarchy || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo mi = Lifecycle.FindMethod(GetType(), methodName, true);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 1 ? new object[] { value } : null);
            Coroutine c = StartCoroutine(routine);
            if (c != null) c.m_methodName = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.m_routine == routine); }
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_methodName == methodName); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

        // ---- delayed calls ----
        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
    }
}
