// Stand-in for the Unity engine: the copy that Object.Instantiate makes. A GameObject is copied with
// its whole tree (names, active state, layer, tag, local transform) and its components. Of each
// component the fields that Unity keeps are copied: public or [SerializeField] ones (not
// [NonSerialized], static or readonly) and the backing fields of auto-properties (all fields of the
// engine's own components), when their type is one Unity keeps: a value, a string, an engine object,
// an array or List<T> of those, a [Serializable] class. A reference to an object inside the copied
// tree points at its copy; other engine objects are shared; arrays, lists and [Serializable] classes
// are copied. Other fields (a Dictionary, a delegate ...) keep what the new component's constructor
// gives them, as in Unity. Awake/OnEnable run once the copy is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        internal static Transform TransformOf(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null) return go.m_transform;
            Component c = o as Component;
            return c != null ? c.transform : null;
        }

        internal static Object Clone(Object original)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = original.CloneMembers();
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? comp.m_gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.m_name = source.m_name + "(Clone)";
            Transform rt = root.m_transform, st = source.m_transform;
            if (st.m_parent != null)
            {
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            foreach (Object copy in map.Values)
            {
                if (copy is GameObject) ((GameObject)copy).m_isAsset = false;
            }
            Lifecycle.RefreshTree(root);
            return go != null ? root : map[comp];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.m_name, true);
            map[source] = copy;
            map[source.m_transform] = copy.m_transform;
            copy.m_activeSelf = source.m_activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            Transform st = source.m_transform, ct = copy.m_transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = copy;
                if (c is Behaviour) ((Behaviour)cc).m_enabled = ((Behaviour)c).m_enabled;
                copy.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject childCopy = CopyTree(child.m_gameObject, map);
                childCopy.m_transform.m_parent = ct;
                ct.m_children.Add(childCopy.m_transform);
            }
            return copy;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static List<FieldInfo> FieldsOf(Type type)
        {
            List<FieldInfo> list;
            if (s_fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || !IsKept(f.FieldType, 0)) continue;
                    if (engine || IsSerialized(f)) list.Add(f);
                }
            }
            s_fields[type] = list;
            return list;
        }

        /// <summary>
        /// Unity's serializer never leaves a serialized string, array, List or [Serializable] class of
        /// a script null: a component made by AddComponent gets "", empty ones and new ones.
        /// </summary>
        internal static void FillDefaults(Component c)
        {
            if (IsEngineType(c.GetType())) return;
            foreach (FieldInfo f in FieldsOf(c.GetType()))
            {
                if (f.Name.EndsWith(">k__BackingField") || f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray && t.GetArrayRank() == 1) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                    && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    value = Activator.CreateInstance(t, true);
                }
                if (value != null) f.SetValue(c, value);
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) return true;
            return f.IsDefined(typeof(CompilerGeneratedAttribute), false) && f.Name.EndsWith(">k__BackingField") && IsScalar(f.FieldType);
        }

        /// <summary>A type whose values Unity's serializer keeps.</summary>
        static bool IsKept(Type t, int depth)
        {
            if (IsScalar(t)) return true;
            if (t.IsArray) return depth == 0 && t.GetArrayRank() == 1 && IsKept(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsKept(t.GetGenericArguments()[0], 1);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsScalar(Type t) { return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t); }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            // A struct is copied whole here, so its fields that Unity would not keep carry over,
            // and any engine object inside it is not redirected to its copy; Unity copies a
            // serializable struct field by field, leaving unkept fields at their defaults and
            // pointing references inside the copied tree at the copies.
            if (t.IsValueType || t == typeof(string) || depth > 7) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
