/*
 * Keeps one template object per id and hands out a fresh clone on every request. Each clone is
 * recorded, so DestoryAndClear can destroy every clone first and then every template, leaving the
 * pool empty and ready for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按ID存放载入的模板物体(模型); GetGameObject 每次给出模板的一个新复制品. DestoryAndClear 销毁模板和全部复制品.
/// </summary>
public class GameObjectPool<K>
{
    private Dictionary<K, GameObject> m_dicTemplate = new Dictionary<K, GameObject>();
    private List<GameObject> m_listInstance = new List<GameObject>();

    public void PushGameObject(K id, GameObject obj)
    {
        // A second push with the same id replaces the template stored under that id.
        m_dicTemplate[id] = obj;
    }

    public bool IsHaveGameObject(K id)
    {
        return m_dicTemplate.ContainsKey(id);
    }

    /// <summary>
    /// 没有该ID的模板时返回 null
    /// </summary>
    public GameObject GetGameObject(K id)
    {
        GameObject template;
        if (!m_dicTemplate.TryGetValue(id, out template))
        {
            return null;
        }
        GameObject obj = Object.Instantiate(template) as GameObject;
        // Clones are tracked only so DestoryAndClear can destroy them later; the caller still uses
        // the returned object directly.
        m_listInstance.Add(obj);
        return obj;
    }

    public void DestoryAndClear()
    {
        for (int i = 0; i < m_listInstance.Count; i++)
        {
            // Skips clones that were already destroyed elsewhere, since Unity compares destroyed
            // objects equal to null.
            if (m_listInstance[i] != null)
            {
                Object.Destroy(m_listInstance[i]);
            }
        }
        foreach (KeyValuePair<K, GameObject> pair in m_dicTemplate)
        {
            if (pair.Value != null)
            {
                Object.Destroy(pair.Value);
            }
        }
        // Both collections are emptied only after destruction, so nothing is left referencing
        // destroyed objects.
        m_listInstance.Clear();
        m_dicTemplate.Clear();
    }
}
