// Stand-in for the Unity engine: Object, the base of every engine object. A destroyed object equals
// null (Unity's == and bool); Instantiate deep-copies, Destroy waits for the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;

        internal int m_id;
        internal bool m_destroyed;
        internal string m_name = "";

        public Object()
        {
            m_id = s_nextId++;
        }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int GetInstanceID() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return m_id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // ---- copies ----
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = Cloner.TransformOf(copy);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so an asset is destroyed here as readily
        /// as a scene object, unlike Unity, which refuses to destroy an asset unless
        /// allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        /// <summary>A copy of every field, with an id of its own (Instantiate of an asset such as a Material).</summary>
        internal Object CloneMembers()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_id = s_nextId++;
            return copy;
        }

        /// <summary>Marks the object destroyed; GameObject and Component take themselves apart first.</summary>
        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
        }

        // ---- finding ----
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Scene.ObjectsOfType(type, false)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }
}
