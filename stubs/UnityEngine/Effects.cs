// Stand-in for the Unity engine: ParticleSystem, NavMeshAgent and GUILayout, state only (nothing is
// shown, there is no navigation mesh: an agent walks straight; no immediate-mode GUI).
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
        /// <summary>A destination set is a complete path: there is no mesh, the way is straight.</summary>
        public NavMeshPathStatus pathStatus { get { return m_bHasPath ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid; } }

        /// <summary>The straight distance left to the destination, after the walk of the time passed.</summary>
        public float remainingDistance { get { Advance(); return m_bHasPath ? Vector3.Distance(transform.position, m_vDestination) : 0f; } }

        /// <summary>There is no navigation mesh: the object walks straight toward the destination at its speed.</summary>
        public bool SetDestination(Vector3 target)
        {
            Advance();
            m_vDestination = target;
            m_bHasPath = true;
            return true;
        }

        Vector3 m_vDestination;
        bool m_bHasPath;
        float m_fLastTime = -1f;

        /// <summary>Moves the object toward the destination by speed times the time since the last move.</summary>
        void Advance()
        {
            float elapsed = m_fLastTime < 0f ? 0f : Time.time - m_fLastTime;
            m_fLastTime = Time.time;
            if (!m_bHasPath || !enabled || !updatePosition) return;
            Vector3 to = m_vDestination - transform.position;
            float step = speed * elapsed;
            transform.position = to.magnitude <= step ? m_vDestination : transform.position + to.normalized * step;
        }

        /// <summary>Moves the object by the offset (no mesh to keep it on).</summary>
        public void Move(Vector3 offset) { transform.position += offset; }
        public void Stop() { Advance(); m_bHasPath = false; }
        public void Stop(bool stopUpdates) { Stop(); }
        public void Resume() { }
        public void ResetPath() { m_bHasPath = false; }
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
