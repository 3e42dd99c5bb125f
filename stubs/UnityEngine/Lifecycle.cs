// Stand-in for the Unity engine: the MonoBehaviour messages (Awake, OnEnable, OnDisable, OnDestroy,
// messages by name) and the registry of the scene's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        /// <summary>Every awoken, not yet destroyed MonoBehaviour, in the order they woke.</summary>
        internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();

        static Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The most derived method of that name with no parameter (or one, when oneParameter), as Unity finds messages.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool oneParameter)
        {
            Dictionary<string, MethodInfo> methods;
            if (!s_methods.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                s_methods[type] = methods;
            }
            string key = oneParameter ? name + "/1" : name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(Flags))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 || (oneParameter && n == 1))
                    {
                        found = mi;
                        break;
                    }
                }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static bool HasMessage(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name, false) != null; }

        /// <summary>Calls a message with no parameter; an exception is printed and the loop goes on, as in Unity.</summary>
        internal static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo mi = FindMethod(mb.GetType(), name, false);
            if (mi == null) return;
            object result = Call(mb, mi, null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && name == "Start") mb.StartCoroutine(routine);
        }

        /// <summary>Calls a method by name with the value when it takes one (SendMessage, Invoke).</summary>
        internal static bool CallByName(MonoBehaviour mb, string name, object value)
        {
            MethodInfo mi = FindMethod(mb.GetType(), name, true);
            if (mi == null) return false;
            Call(mb, mi, mi.GetParameters().Length == 1 ? new object[] { value } : null);
            return true;
        }

        static object Call(MonoBehaviour mb, MethodInfo mi, object[] args)
        {
            try
            {
                return mi.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
            }
            return null;
        }

        /// <summary>Brings a behaviour in line with its object: Awake once when first active, then OnEnable/OnDisable.</summary>
        internal static void Refresh(MonoBehaviour mb, bool active)
        {
            if (mb.m_destroyed || mb.m_tornDown) return;
            if (active && !mb.m_awoken)
            {
                mb.m_awoken = true;
                s_behaviours.Add(mb);
                Send(mb, "Awake");
                if (mb.m_destroyed || mb.m_tornDown) return;
                active = mb.m_gameObject.InScene && mb.m_gameObject.activeInHierarchy;
            }
            bool on = active && mb.m_enabled && mb.m_awoken;
            if (on && !mb.m_on)
            {
                mb.m_on = true;
                Send(mb, "OnEnable");
            }
            else if (!on && mb.m_on)
            {
                mb.m_on = false;
                Send(mb, "OnDisable");
            }
            if (!active) EngineLoop.StopCoroutines(mb, c => true);
        }

        /// <summary>Refreshes every behaviour of an object and its children after a change of active state or parent.</summary>
        internal static void RefreshTree(GameObject go)
        {
            if (go.m_destroyed) return;
            bool active = go.InScene && go.activeInHierarchy;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Refresh(mb, active);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray()) RefreshTree(child.m_gameObject);
        }

        /// <summary>OnDisable and OnDestroy before a behaviour goes; its coroutines and invokes stop.</summary>
        internal static void TearDown(MonoBehaviour mb)
        {
            if (mb.m_tornDown) return;
            mb.m_tornDown = true;
            if (mb.m_on)
            {
                mb.m_on = false;
                Send(mb, "OnDisable");
            }
            if (mb.m_awoken) Send(mb, "OnDestroy");
            EngineLoop.StopCoroutines(mb, c => true);
            EngineLoop.CancelInvokes(mb, null);
        }
    }

    /// <summary>Every GameObject made (scene and asset ones), for Find, FindObjectOfType and scene loads.</summary>
    internal static class Scene
    {
        static List<GameObject> s_all = new List<GameObject>();

        internal static void Register(GameObject go) { s_all.Add(go); }

        /// <summary>The live objects of the scene, in the order they were made.</summary>
        internal static List<GameObject> GameObjects()
        {
            s_all.RemoveAll(go => go.m_destroyed);
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_all)
            {
                if (go.InScene) list.Add(go);
            }
            return list;
        }

        internal static List<Object> ObjectsOfType(Type type, bool includeInactive)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in GameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    list.Add(go);
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            return list;
        }

        /// <summary>Loading a scene: every root not kept with DontDestroyOnLoad goes; no scene file is read.</summary>
        internal static void LoadEmpty()
        {
            foreach (GameObject go in GameObjects())
            {
                if (go.m_transform.m_parent == null && !go.m_keepOnLoad) go.DestroyNow();
            }
        }
    }
}
