// Stand-in for the Unity engine: Ray, RaycastHit, Physics (no physics here: a ray from the screen hits
// only the collider the pointer is over, as the start's tap names it; other rays hit nothing) and
// LayerMask with the named layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin;

        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; }

        public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static Collider s_pointed;

        /// <summary>The collider the pointer is over (null: none), as a tap on a 3D object puts it.</summary>
        public static void Point(Collider collider) { s_pointed = collider; }

        /// <summary>A ray from the screen's pointer: it hits the pointed collider while that is on and shown.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (s_pointed == null || !s_pointed.enabled || s_pointed.gameObject == null || !s_pointed.gameObject.activeInHierarchy) return false;
            hitInfo.collider = s_pointed;
            hitInfo.point = s_pointed.transform.position;
            return true;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return new RaycastHit[0]; }
    }

    /// <summary>A set of layers as bits. The layer names are Unity's built-in ones and those the game uses.</summary>
    public struct LayerMask
    {
        int m_Mask;

        static readonly List<string> s_names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "",
            // 13: the game's number for "Door", the city lord's model (GameMain.ClickModel, FriendWindow)
            "Door",
        };

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        /// <summary>The number of a layer by name; a name not met before gets the next free layer (up to 31).</summary>
        public static int NameToLayer(string layerName)
        {
            int i = s_names.IndexOf(layerName);
            if (i >= 0) return i;
            if (string.IsNullOrEmpty(layerName) || s_names.Count >= 32) return -1;
            s_names.Add(layerName);
            return s_names.Count - 1;
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < s_names.Count ? s_names[layer] : ""; }
    }
}
