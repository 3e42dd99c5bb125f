// Stand-in for the Unity engine: GameObject, a named holder of components with a Transform in the
// scene tree, active state, layer and tag.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        /// <summary>True for an object of a loaded asset (a prefab view): a tree whose root has it is not in the scene and runs no lifecycle.</summary>
        internal bool m_isAsset;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            m_name = name;
            m_isAsset = asset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Scene.Register(this);
        }

        /// <summary>In the scene: alive, and its root is no asset.</summary>
        internal bool InScene { get { return !m_destroyed && !m_transform.root.m_gameObject.m_isAsset; } }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_transform; } }

        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        // Unity 4's shortcuts to the components of the object.
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public string tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }
        /// <summary>
        /// This is a plain string comparison, so an unknown tag just gives false. Unity raises an
        /// error for a tag not defined in its tag manager, both here and when the tag is set.
        /// </summary>
        public bool CompareTag(string tag) { return m_tag == tag; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf) return false;
                Transform p = m_transform.m_parent;
                return p == null || p.m_gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Lifecycle.RefreshTree(this);
        }

        // ---- components ----
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_transform;
            // Only the first required type (m_Type0) is added here, while Unity's RequireComponent
            // can name up to three types and adds each one missing.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            Cloner.FillDefaults(c);
            m_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Lifecycle.Refresh(mb, InScene && activeInHierarchy);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        internal Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_transform.m_children)
            {
                c = child.m_gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

        internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

        internal Component GetComponentInParent(Type type)
        {
            // The walk up the parents ignores active state here, while Unity's
            // GetComponentInParent skips inactive objects unless includeInactive is asked for.
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.m_gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        void Collect(Type type, List<Component> list)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy) return;
            Collect(type, list);
            foreach (Transform child in m_transform.m_children) child.m_gameObject.CollectInChildren(type, includeInactive, list);
        }

        static T[] Cast<T>(Component[] found)
        {
            T[] result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        // ---- messages ----
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_destroyed) received |= Lifecycle.CallByName((MonoBehaviour)c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- finding ----
        /// <summary>Finds an active object by name, or by path ("a/b", "/root/b") from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Scene.GameObjects())
                {
                    if (go.m_name == name && go.activeInHierarchy) return go;
                }
                return null;
            }
            bool fromRoot = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            // A leading-slash name with no further slash, such as /Root, leaves slash at -1, so
            // Substring throws here, while Unity's Find returns that root object.
            string first = path.Substring(0, slash);
            string rest = path.Substring(slash + 1);
            foreach (GameObject go in Scene.GameObjects())
            {
                if (go.m_name != first || (fromRoot && go.m_transform.m_parent != null)) continue;
                Transform t = go.m_transform.Find(rest);
                if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Scene.GameObjects())
            {
                // An unknown tag just returns null here, while Unity throws for a tag that is not
                // defined.
                if (go.m_tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            return go;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            foreach (Transform child in m_transform.m_children.ToArray()) child.m_gameObject.DestroyNow();
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour) Lifecycle.TearDown((MonoBehaviour)c);
            }
            foreach (Component c in m_components) c.m_destroyed = true;
            if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
            m_transform.m_parent = null;
            m_destroyed = true;
        }
    }

    public enum PrimitiveType
    {
        Cube = 3,
    }
}
