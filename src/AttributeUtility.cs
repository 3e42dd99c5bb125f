/*
 * Builds and fills a grid of pet attribute rows. Init lazily loads the row prefab and a fixed
 * table of eleven attributes with display order numbers 1 to 11. Only attributes in that table are
 * shown, and at most seven rows are filled by either fill path. Callers can create one hidden row
 * per table entry and fill those rows by attribute later. They can also pass a value map, which is
 * filtered, written into a reusable row list and repositioned. The formula variant first evaluates
 * per-attribute formulas at x and adds flat bonuses.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class AttributeUtility
{
    private static GameObject m_preAttribute;
    /// <summary>
    /// Cap on filled rows, shared by both fill paths.
    /// </summary>
    private static int m_DefaultShowNum = 7;
    /// <summary>
    /// Maps each displayable attribute to its order number; that number becomes the name of a newly
    /// created row, which the grid's name sort uses.
    /// </summary>
    private static Dictionary<eAttribute, byte> m_DefaultAttributeDic = new Dictionary<eAttribute, byte>();
    public AttributeUtility()
    { }

    static void Init()
    {
        if (m_preAttribute == null)
        {
         
            m_preAttribute = Resources.Load<GameObject>("PetAttribute");
        }
        if (m_DefaultAttributeDic.Count == 0)
        {
            m_DefaultAttributeDic.Add(eAttribute.eAT_MaxHealthPoint, 1);
            m_DefaultAttributeDic.Add(eAttribute.eAT_Attack, 2);
            m_DefaultAttributeDic.Add(eAttribute.eAT_Armor, 3);
            m_DefaultAttributeDic.Add(eAttribute.eAT_CritValue, 4);
            m_DefaultAttributeDic.Add(eAttribute.eAT_Tenacity, 5);
            m_DefaultAttributeDic.Add(eAttribute.eAT_IgnoreArmorValue, 6);
            m_DefaultAttributeDic.Add(eAttribute.eAT_Block, 7);
            m_DefaultAttributeDic.Add(eAttribute.eAT_CritDamage, 8);
            m_DefaultAttributeDic.Add(eAttribute.eAT_CritResist, 9);
            m_DefaultAttributeDic.Add(eAttribute.eAT_DamageRate, 10);
            m_DefaultAttributeDic.Add(eAttribute.eAT_DamageReduction, 11);
        }
    }
    //创建属性数据UI
    public static void CreateAttributeCell(UIGrid parent, bool HideText, ref Dictionary<eAttribute, PetAttributeInfo> dic)
    {
        Init();
        foreach (KeyValuePair<eAttribute, byte> kvp in m_DefaultAttributeDic)
        {
            GameObject item = UnityEngine.Object.Instantiate(m_preAttribute) as GameObject;
            MGUtility.Attach(parent.gameObject, item);  
            // Dictionary.Add throws if dic already holds the key, so dic must arrive without these
            // attributes.
            dic.Add(kvp.Key, item.GetComponent<PetAttributeInfo>());
            item.gameObject.SetActive(false);
        }
    }
    public static void CreateAndSetAttributeCell(UIGrid parent, Dictionary<eAttribute, float> dic, ref List<PetAttributeInfo> list)
    {
        parent.onCustomSort = new System.Comparison<Transform>(new SortByGameObjName().Compare);
        Init();
        int AttCount = 0;
        // A row is filled only for a nonzero value of a table attribute while fewer than seven are
        // shown; for example, nine such values fill seven rows and the other two are skipped.
        foreach (var item in dic)
        {
            if (item.Value == 0)
                continue;
            if (!m_DefaultAttributeDic.ContainsKey(item.Key))
            {
                continue;
            }
            if (AttCount >= m_DefaultShowNum)
            {
                continue;
            }
            // Existing rows are reused in order and a new one is created only when the list runs
            // short, so the list grows to the largest count ever shown.
            if (AttCount >= list.Count)
            {
                GameObject go = UnityEngine.Object.Instantiate(m_preAttribute) as GameObject;
                go.name = m_DefaultAttributeDic[item.Key].ToString();
                MGUtility.Attach(parent.gameObject, go);
                list.Add(go.GetComponent<PetAttributeInfo>());
            }
            list[AttCount].gameObject.SetActive(true);
            list[AttCount].Init(item.Key, item.Value, false);
            ++AttCount;
        }
        // Rows left over from a longer earlier call are hidden rather than destroyed.
        for (; AttCount < list.Count; ++AttCount)
        {
            list[AttCount].gameObject.SetActive(false);
        }
        parent.Reposition();
    }

    //根据属性列表创建属性UI
    public static void SetAttributeUI(Dictionary<eAttribute, PetAttributeInfo> ObjDic, Dictionary<eAttribute, float> AttDic, bool HideText = false)
    {
        int Count = 0;
        foreach (KeyValuePair<eAttribute, PetAttributeInfo> kvp in ObjDic)
        {
            // Rows are filled in ObjDic's enumeration order until seven are active; later matches
            // are hidden like rows without a value.
            if (AttDic.ContainsKey(kvp.Key) && AttDic[kvp.Key] != 0 && Count < m_DefaultShowNum)
            {
                Count++;
                kvp.Value.Init(kvp.Key, AttDic[kvp.Key], HideText);
                kvp.Value.gameObject.SetActive(true);
            }
            else
            {
                kvp.Value.gameObject.SetActive(false);
            }
        }
    }

    public static void SetAttributeUIByFomula(ref List<PetAttributeInfo> ObjList, Dictionary<eAttribute, float[]> AttDic, uint x, UIGrid parent, Dictionary<eAttribute, float> AttDic1)
    {
        Dictionary<eAttribute, float> dic = new Dictionary<eAttribute, float>();

        foreach (KeyValuePair<eAttribute, float[]> kvp in AttDic)
        {
            float value = MGUtility.GetFormulaResult(kvp.Value, x);
            dic.Add(kvp.Key, value);
        }
        // Flat values are added onto the formula result for the same attribute, e.g. a formula
        // giving 100 attack plus 20 gives 120; attributes found only in AttDic1 are added as they
        // are.
        foreach (KeyValuePair<eAttribute, float> kvp in AttDic1)
        {
            if (dic.ContainsKey(kvp.Key))
            {
                dic[kvp.Key] += kvp.Value;
            }
            else
            {
                dic.Add(kvp.Key, kvp.Value);
            }
        }
        CreateAndSetAttributeCell(parent, dic, ref ObjList);
    }
}
