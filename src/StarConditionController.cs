/*
 * Builds star condition objects from a level's condition table and evaluates them. Refresh reads
 * CSceneManager.curStarCondition, rebuilds the list and evaluates every entry. GetStarCount then
 * counts the met ones. Clear empties the list, so GetStarCount returns 0 until the next Refresh
 * with conditions.
 */
using System.Collections.Generic;

/// <summary>
/// 星级条件: 按关卡的条件表生成条件列表; 战斗结束时 Refresh 判断当前关卡的条件, GetStarCount 取达成数
/// </summary>
public class StarConditionController
{
    private List<StarConditionBase> m_listCondition = new List<StarConditionBase>();

    /// <summary>
    /// Creates one StarConditionBase per entry, in the dictionary's enumeration order. A null table
    /// yields an empty list instead of null.
    /// </summary>
    public List<StarConditionBase> GetList(Dictionary<eStarCondition, ushort[]> dic)
    {
        List<StarConditionBase> list = new List<StarConditionBase>();
        if (dic == null)
        {
            return list;
        }
        foreach (KeyValuePair<eStarCondition, ushort[]> pair in dic)
        {
            list.Add(new StarConditionBase(pair.Key, pair.Value));
        }
        return list;
    }

    /// <summary>
    /// 按本场战斗统计判断当前关卡的条件(关卡条件清空前调用)
    /// </summary>
    public void Refresh()
    {
        // When the scene has no conditions, the previous list is kept. GetStarCount then reports
        // the earlier result.
        if (Single<CSceneManager>.Instance.curStarCondition == null)
        {
            return;
        }
        // The list is rebuilt on every call, so each bMeet comes from this Refresh and not from an
        // earlier fight.
        m_listCondition = GetList(Single<CSceneManager>.Instance.curStarCondition);
        for (int i = 0; i < m_listCondition.Count; i++)
        {
            m_listCondition[i].Refresh();
        }
    }

    /// <summary>
    /// Counts the conditions whose last Refresh set bMeet. For example, three conditions with two
    /// met return 2.
    /// </summary>
    public byte GetStarCount()
    {
        byte count = 0;
        for (int i = 0; i < m_listCondition.Count; i++)
        {
            if (m_listCondition[i].bMeet)
            {
                count++;
            }
        }
        return count;
    }

    public void Clear()
    {
        m_listCondition.Clear();
    }
}
