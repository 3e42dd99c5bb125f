// Stand-in for the Unity engine: Camera, state only (nothing is drawn). Camera.main is the first
// enabled camera of an active object tagged "MainCamera". The points convert between world and
// screen with the camera's transform, field of view or orthographic size, on a Screen-sized screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static List<Camera> s_cameras = new List<Camera>();

        public Camera() { s_cameras.Add(this); }

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }
        public float depth { get; set; }
        /// <summary>
        /// This is always the full Screen size here, while Unity's pixelRect follows the camera's
        /// viewport rect.
        /// </summary>
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

        public static Camera main
        {
            get
            {
                s_cameras.RemoveAll(c => c.m_destroyed);
                foreach (Camera c in s_cameras)
                {
                    if (c.m_enabled && c.m_gameObject != null && c.m_gameObject.CompareTag("MainCamera") && c.m_gameObject.InScene && c.m_gameObject.activeInHierarchy) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Private and fixed to Screen width over height here, while Unity's Camera.aspect is
        /// public and can be set.
        /// </summary>
        float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Half the height of the view at depth z in world units.</summary>
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// <summary>
        /// Private in this stub, while Unity exposes WorldToViewportPoint and ViewportToWorldPoint
        /// publicly.
        /// </summary>
        Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (h * aspect) / 2f, 0.5f + local.y / h / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(p, transform.forward);
            }
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public enum TransparencySortMode
    {
        Perspective = 1,
        Orthographic = 2,
    }
}
