// Stand-in for the Unity engine: Rect (its width and height) and Bounds (center and size of a box).
namespace UnityEngine
{
    public struct Rect
    {
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        Vector3 m_center;
        Vector3 m_extents;

        public Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }

        public Vector3 size { get { return m_extents * 2f; } set { m_extents = value * 0.5f; } }
        public Vector3 min { get { return m_center - m_extents; } }
        public Vector3 max { get { return m_center + m_extents; } }
    }
}
