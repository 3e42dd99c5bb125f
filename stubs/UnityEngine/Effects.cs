// Stand-in for the Unity engine: ParticleSystem, NavMeshAgent and GUILayout (nothing is
// shown, there is no navigation mesh and no immediate-mode GUI).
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
        float m_time;

        /// <summary>No mesh: the path to a destination is the straight line, complete once set.</summary>
        public NavMeshPathStatus pathStatus { get { Walk(); return m_hasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }

        /// <summary>What is left of the straight line to the destination (0 with no path).</summary>
        public float remainingDistance { get { Walk(); return m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; } }

        /// <summary>There is no navigation mesh: the object walks straight toward the target at its speed.</summary>
        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
            m_time = Time.time;
            return true;
        }

        /// <summary>Moves the object along the line by the game time passed since the last look, at speed.</summary>
        void Walk()
        {
            if (!m_hasPath) return;
            float step = speed * (Time.time - m_time);
            m_time = Time.time;
            if (!enabled || !updatePosition) return;
            Vector3 d = m_destination - transform.position;
            transform.position = d.magnitude <= step ? m_destination : transform.position + d.normalized * step;
        }

        /// <summary>Moves the object by the offset (no mesh to keep it on).</summary>
        public void Move(Vector3 offset) { transform.position += offset; }
        public void Stop() { }
        public void Stop(bool stopUpdates) { }
        public void Resume() { }
        public void ResetPath() { m_hasPath = false; }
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
