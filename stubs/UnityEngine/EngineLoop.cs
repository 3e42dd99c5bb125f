// Stand-in for the Unity engine: the frame loop that runs the MonoBehaviours.
//
// Entry points (public, for the start program and the tests):
//   UnityEngine.EngineLoop.Step(float deltaTime)  runs one frame of deltaTime seconds (scaled by
//       Time.timeScale for Time.deltaTime/Time.time; Time.realtimeSinceStartup advances unscaled):
//       1. Time advances, Time.frameCount + 1
//       2. Start for each enabled behaviour of an active object that has not started
//       3. FixedUpdate, 4. Update, then the NavMeshAgents move, 5. due Invoke calls,
//       6. coroutines whose wait is over (null, WaitForSeconds, WWW, AsyncOperation, a Coroutine),
//       7. LateUpdate, 8. coroutines waiting for WaitForEndOfFrame,
//       9. Destroy(obj[, t]) whose time has come, then a requested scene load
//          (Application.LoadLevelAsync): every root not kept by DontDestroyOnLoad is destroyed.
//   Awake and OnEnable are not frame steps: they run at once when a behaviour is added to an active
//   object (AddComponent, Instantiate) or its object becomes active; OnDisable/OnDestroy likewise.
//   UnityEngine.EngineLoop.QuitRequested  true once the game called Application.Quit (which first
//       sends OnApplicationQuit to the running behaviours); the start program then stops stepping.
//   An exception thrown by a script is printed to standard error and the frame goes on, as in Unity.
// There is no device (see Input.cs). Folders of the run (beside the assembly): Resources/
// (Resources.Load), Data/ (Application.dataPath), persistent/ (Application.persistentDataPath, or the
// folder in the environment variable GAME_PERSISTENT_PATH; PlayerPrefs.txt is kept there).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static List<Coroutine> s_coroutines = new List<Coroutine>();
        static List<InvokeCall> s_invokes = new List<InvokeCall>();
        static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static List<AsyncOperation> s_sceneLoads = new List<AsyncOperation>();

        class InvokeCall
        {
            public MonoBehaviour m_owner;
            public string m_method;
            public float m_time;
            public bool m_cancelled;
        }

        /// <summary>Runs one frame of the game.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_started && IsRunning(mb))
                {
                    mb.m_started = true;
                    Lifecycle.Send(mb, "Start");
                }
            }
            RunMessage("FixedUpdate");
            RunMessage("Update");
            NavMeshAgent.StepAll(Time.deltaTime);
            RunInvokes();
            RunCoroutines(false);
            RunMessage("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            RunSceneLoads();
        }

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; private set; }

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (IsRunning(mb)) Lifecycle.Send(mb, "OnApplicationQuit");
            }
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }

        static List<MonoBehaviour> Behaviours()
        {
            Lifecycle.s_behaviours.RemoveAll(mb => mb.m_destroyed || mb.m_tornDown);
            return new List<MonoBehaviour>(Lifecycle.s_behaviours);
        }

        static bool IsRunning(MonoBehaviour mb) { return mb.m_on && !mb.m_destroyed && !mb.m_tornDown; }

        static void RunMessage(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_started && IsRunning(mb) && Lifecycle.HasMessage(mb, message)) Lifecycle.Send(mb, message);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_routine = routine;
            c.m_methodName = methodName;
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == (object)owner && match(c)) c.m_done = true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            s_coroutines.RemoveAll(c => c.m_done);
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (c.m_owner.m_destroyed || c.m_owner.m_tornDown)
                {
                    c.m_done = true;
                    continue;
                }
                if (c.IsReady(endOfFrame)) c.Advance();
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            InvokeCall call = new InvokeCall();
            call.m_owner = owner;
            call.m_method = method;
            call.m_time = Time.time + time;
            s_invokes.Add(call);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeCall call in s_invokes)
            {
                if (call.m_owner == (object)owner && call.m_method == method) call.m_cancelled = true;
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeCall call in s_invokes)
            {
                if (!call.m_cancelled && call.m_owner == (object)owner && call.m_method == method) return true;
            }
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in s_invokes.ToArray())
            {
                if (call.m_cancelled || call.m_time > Time.time) continue;
                if (call.m_owner.m_destroyed || call.m_owner.m_tornDown)
                {
                    call.m_cancelled = true;
                    continue;
                }
                call.m_cancelled = true;
                if (!Lifecycle.CallByName(call.m_owner, call.m_method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + call.m_owner.GetType().Name + "." + call.m_method + " couldn't be called.");
                }
            }
            s_invokes.RemoveAll(call => call.m_cancelled);
        }

        // ---- destroys and scene loads ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_destroys.FindAll(d => d.Value <= Time.time);
            s_destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due)
            {
                if (!d.Key.m_destroyed) d.Key.DestroyNow();
            }
        }

        internal static AsyncOperation QueueSceneLoad(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            s_sceneLoads.Add(op);
            return op;
        }

        static void RunSceneLoads()
        {
            if (s_sceneLoads.Count == 0) return;
            AsyncOperation[] loads = s_sceneLoads.ToArray();
            s_sceneLoads.Clear();
            foreach (AsyncOperation op in loads)
            {
                Scene.LoadEmpty();
                op.m_isDone = true;
            }
        }
    }
}
