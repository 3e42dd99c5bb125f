// Stand-in for the Unity engine: ParticleSystem, NavMeshAgent and GUILayout, state only (nothing is
// shown, there is no navigation mesh and no immediate-mode GUI); a NavMeshAgent walks straight to its
// destination.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        /// <summary>Nothing is shown here: playing and stopping leave no state.</summary>
        public void Play() { }
        public void Stop() { }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        Vector3 m_destination;
        bool m_hasPath;
        bool m_stopped;
        static List<NavMeshAgent> s_agents = new List<NavMeshAgent>();

        /// <summary>There is no navigation mesh: the straight way to the destination is the path.</summary>
        public NavMeshPathStatus pathStatus { get { return m_hasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }

        /// <summary>The straight distance left to the destination (0 without a path).</summary>
        public float remainingDistance { get { return m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; } }

        /// <summary>There is no navigation mesh: the agent walks straight toward the target.</summary>
        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
            m_stopped = false;
            if (!s_agents.Contains(this)) s_agents.Add(this);
            return true;
        }

        /// <summary>Moves the object by the offset (no mesh to keep it on).</summary>
        public void Move(Vector3 offset) { transform.position += offset; }
        public void Stop() { m_stopped = true; }
        public void Stop(bool stopUpdates) { m_stopped = true; }
        public void Resume() { m_stopped = false; }
        public void ResetPath() { m_hasPath = false; }

        /// <summary>Each frame (EngineLoop): every enabled agent of an active object moves straight toward its destination at its speed.</summary>
        internal static void StepAll(float deltaTime)
        {
            s_agents.RemoveAll(a => a == null);
            foreach (NavMeshAgent a in s_agents.ToArray())
            {
                if (!a.m_hasPath || a.m_stopped || !a.enabled || !a.gameObject.activeInHierarchy) continue;
                Vector3 rest = a.m_destination - a.transform.position;
                float step = a.speed * deltaTime;
                a.transform.position = rest.magnitude <= step ? a.m_destination : a.transform.position + rest.normalized * step;
            }
        }
    }

    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2,
    }

    public static class GUILayout
    {
        /// <summary>No immediate-mode GUI here: a button is never pressed.</summary>
        public static bool Button(string text) { return false; }
    }
}
