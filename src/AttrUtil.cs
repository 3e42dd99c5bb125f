/*
 * Formats attributes for display. Names come from CUIManager's propertyTextArray, indexed by the
 * enum value, and values come from MGUtility.GetAttributeStr. CLevelUpAttribute holds current and
 * next hero IDs with their battle values.
 */
using System;
using UnityEngine;

public class CLevelUpAttribute
{
    /// <summary>
    /// 当前等级数 英雄id
    /// </summary>
    public ushort curHeroID;

    /// <summary>
    /// 下一级 英雄id
    /// </summary>
    public ushort nextHeroID;
    /// <summary>
    /// 当前等级 战斗力
    /// </summary>
    public uint curBattleValue;
    /// <summary>
    /// 下一级等级 战斗力
    /// </summary>
    public uint nextBattleValue;
}
public class AttrUtil : IAttribute
{

    /// <summary>
    /// The enum's integer value is used directly as the array index, so propertyTextArray needs an
    /// entry for every eAttribute value that is passed in.
    /// </summary>
    public string GetAttrName(eAttribute attr)
    {
        return Single<CUIManager>.Instance.propertyTextArray[(int)attr];
    }

    public string GetAttrValue(eAttribute attr, float value)
    {
        // A zero value gives an empty string rather than a formatted zero, so a zero bonus shows
        // nothing.
        if (value == 0)
        {
            return string.Empty;
        }
        string text = MGUtility.GetAttributeStr(value, attr);
        return text;
    }

    public string GetAttrAll(eAttribute attr, float value)
    {
        if (value == 0)
        {
            return string.Empty;
        }
        string text = GetAttrName(attr) + " " + MGUtility.GetAttributeStr(value, attr);
        return text;
    }
}
