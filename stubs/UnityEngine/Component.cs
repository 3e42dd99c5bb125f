// Stand-in for the Unity engine: Component (a part of a GameObject) and Behaviour (a component that
// can be enabled and disabled).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : m_name; }
            set { if (m_gameObject != null) m_gameObject.name = value; else m_name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }
        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        // Unity 4's shortcuts to the components of the object.
        public Animation animation { get { return m_gameObject.GetComponent<Animation>(); } }
        public Collider collider { get { return m_gameObject.GetComponent<Collider>(); } }
        public Renderer renderer { get { return m_gameObject.GetComponent<Renderer>(); } }
        public AudioSource audio { get { return m_gameObject.GetComponent<AudioSource>(); } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        /// <summary>
        /// Only the name-plus-options overload exists here, while Unity's Component also offers
        /// SendMessage(name) and SendMessage(name, value).
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            // Destroying a Transform destroys its whole object here, while Unity refuses to
            // destroy a Transform component and logs an error instead.
            if (this is Transform)
            {
                m_gameObject.DestroyNow();
                return;
            }
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null) Lifecycle.TearDown(mb);
            m_destroyed = true;
            if (m_gameObject != null) m_gameObject.m_components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && m_gameObject != null) Lifecycle.Refresh(mb, m_gameObject.InScene && m_gameObject.activeInHierarchy);
            }
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }
}
