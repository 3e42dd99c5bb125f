/*
 * Generic pool of component clones keyed by K. PushGameObject registers a template, GetGameObject
 * hands out an inactive clone of it or instantiates a new one, and DestoryAndClear destroys every
 * clone and template. Whether a clone's GameObject is active is the only free-or-used flag. A
 * caller that does not activate the returned object may be given the same one again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按ID存放载入的模板物体(特效、掉落、血条); GetGameObject 给出一个未激活(空闲)复制品上的 T 组件,
/// 没有空闲的就新复制一个. 取出者随即激活它, 用完 SetActive(false) 即回到池中.
/// 模板上没有 T 时放入时加上.
/// </summary>
public class ComponentPool<K, T> where T : Component
{
    private Dictionary<K, T> m_dicTemplate = new Dictionary<K, T>();
    private Dictionary<K, List<T>> m_dicInstance = new Dictionary<K, List<T>>();

    public void PushGameObject(K id, GameObject obj)
    {
        T comp = obj.GetComponent<T>();
        if (comp == null)
        {
            comp = obj.AddComponent<T>();
        }
        // Pushing again under the same id replaces the template, but the clones already made from
        // the old one stay in the instance list.
        m_dicTemplate[id] = comp;
    }

    /// <summary>
    /// 没有该ID的模板时返回 null
    /// </summary>
    public T GetGameObject(K id)
    {
        T template;
        if (!m_dicTemplate.TryGetValue(id, out template))
        {
            return null;
        }
        List<T> list;
        if (!m_dicInstance.TryGetValue(id, out list))
        {
            list = new List<T>();
            m_dicInstance.Add(id, list);
        }
        // 已销毁的复制品去掉
        list.RemoveAll(comp => comp == null);
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].gameObject.activeSelf)
            {
                return list[i];
            }
        }
        // Instantiating a component clones its whole GameObject, and the clone starts in whatever
        // active state the template has.
        T obj = Object.Instantiate(template) as T;
        list.Add(obj);
        return obj;
    }

    public void DestoryAndClear()
    {
        foreach (KeyValuePair<K, List<T>> pair in m_dicInstance)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                if (pair.Value[i] != null)
                {
                    Object.Destroy(pair.Value[i].gameObject);
                }
            }
        }
        foreach (KeyValuePair<K, T> pair in m_dicTemplate)
        {
            if (pair.Value != null)
            {
                Object.Destroy(pair.Value.gameObject);
            }
        }
        // Both dictionaries are emptied, so GetGameObject returns null until templates are pushed
        // again.
        m_dicInstance.Clear();
        m_dicTemplate.Clear();
    }
}
