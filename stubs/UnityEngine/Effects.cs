// Stand-in for the Unity engine: ParticleSystem, NavMeshAgent and GUILayout, state only (nothing is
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
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathInvalid; } }

        /// <summary>There is no navigation mesh: no path, so nothing remains to walk.</summary>
        public float remainingDistance { get { return 0f; } }

        /// <summary>There is no navigation mesh: no path to the destination is found.</summary>
        public bool SetDestination(Vector3 target)
        {
            return false;
        }

        /// <summary>Moves the object by the offset (no mesh to keep it on).</summary>
        public void Move(Vector3 offset) { transform.position += offset; }
        public void Stop() { }
        public void Stop(bool stopUpdates) { }
        public void Resume() { }
        public void ResetPath() { }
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
