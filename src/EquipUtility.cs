/*
 * Turns equipment data and configuration into display strings and decides whether an item can be
 * refined. The description methods read level tables from the game config singleton, with level 0
 * as the base for comparisons. They format each value through the UI attribute name table and the
 * attribute string formatter. The row builder reuses and grows a caller-owned list of attribute
 * rows. The refine check fills a cost record that the refine screens read back even when the check
 * fails.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备工具
/// </summary>
public class EquipUtility
{
	/// <summary>
	/// Row prefab, loaded on the first row-builder call and kept for later calls.
	/// </summary>
	GameObject m_preAttribute;
	
	public EquipUtility()
	{
	}

    /// <summary>
    /// 获得已穿戴数量
    /// </summary>
	public byte GetEquipNum()
	{
		// A zero key marks an empty slot, so only non-zero keys are counted.
		byte num = 0;
		foreach (ulong id in Single<CAccountData>.Instance.m_EquipKeyArray)
		{
			if (id!=0)
			{
				num += 1;
			}			    
		}
	    return num;
	}
	
	/// <summary>
	/// 装备列表获得基础属性描述
	/// </summary>
	public string GetBaseAttDes(ushort id)
	{
		string text = string.Empty;
		// Level 0 is the base entry, so no upgrade bonus is included; a missing entry gives an
		// empty string.
		CEquipLevel info = Single<GameConfig>.Instance.GetEquipLevelInfo(id, 0);
		if (info == null)
		{
			return text;
		}
		foreach (KeyValuePair<eAttribute, float> pair in info.MainAttribute)
		{
		   text = pair.Value == 0 ? string.Empty : Single<CUIManager>.Instance.propertyTextArray[(int)pair.Key] + " +" + MGUtility.GetAttributeStr(pair.Value, pair.Key);
		}
        foreach (KeyValuePair<eAttribute, float> pair in info.AssistantAttribute)
        {
            text += pair.Value == 0 ? string.Empty : "\n" + Single<CUIManager>.Instance.propertyTextArray[(int)pair.Key] + " +" + MGUtility.GetAttributeStr(pair.Value, pair.Key);
        }
		return text;
	}
		
	/// <summary>
	/// 装备界面获得属性描述
	/// </summary>
	public string GetAttDes(eEquipArrtType type,CEquipData data,eAttribute att = 0)
	{
		string text = string.Empty;
		CEquipLevel info = Single<GameConfig>.Instance.GetEquipLevelInfo(data.usEquipID, data.ucEquipLevel);
		if (info == null)
		{
			return text;
		}
		// The level 0 entry is the reference for the bracketed bonus: 150 at the current level
		// against 100 at level 0 shows as " (+50)". At level 0 the bracket is left out.
		CEquipLevel basic = Single<GameConfig>.Instance.GetEquipLevelInfo(data.usEquipID, 0);		
        if (basic == null)
		{
			return text;
		}
		switch (type)
		{
		case eEquipArrtType.Main:
			foreach (KeyValuePair<eAttribute, float> pair in info.MainAttribute)
			{
                // Without the base value the bonus cannot be computed, so an error is logged and
                // the text built so far is returned.
                if (!basic.MainAttribute.ContainsKey(pair.Key)){
                    Debug.LogError("主属性不一致：" + data.usEquipID);
                    return text;
                }
				text = pair.Value == 0 ? string.Empty : Single<CUIManager>.Instance.propertyTextArray[(int)pair.Key] + " +" + MGUtility.GetAttributeStr(pair.Value, pair.Key) + (data.ucEquipLevel == 0 ? string.Empty : " (+" + MGUtility.GetAttributeStr(pair.Value - basic.MainAttribute[pair.Key], pair.Key) + ")");
			}
			break;
		case eEquipArrtType.Assistant:
			foreach (KeyValuePair<eAttribute, float> pair in info.AssistantAttribute)
			{
                if (!basic.AssistantAttribute.ContainsKey(pair.Key)){
                    Debug.LogError("副属性不一致：" + data.usEquipID);
                    return text;
                }
				text = pair.Value == 0 ? string.Empty : Single<CUIManager>.Instance.propertyTextArray[(int)pair.Key] + " +" + MGUtility.GetAttributeStr(pair.Value, pair.Key) + (data.ucEquipLevel == 0 ? string.Empty : " (+" + MGUtility.GetAttributeStr(pair.Value - basic.AssistantAttribute[pair.Key], pair.Key) + ")");
			}
			break;
		case eEquipArrtType.Random:
		    CEquipRandAttInfo basic2 = Single<GameConfig>.Instance.GetEquipRandAttInfo(data.usEquipID);
		    if (basic2 == null)
		    {
		        return text;
		    }
            // Both the equipment's own roll and the random table must contain the attribute;
            // otherwise the result is empty.
            if (!data.RandomAttribute.ContainsKey(att))
            {
                return text;
            }
            if (!basic2.AttDic.ContainsKey(att))
            {
                Debug.LogError("随机属性不存在：" + data.usEquipID + "," + att);
				return text;
			}
			// Bands are tested in list order with inclusive bounds, and the first match wins. A
			// roll of 10 with bands 0–10 and 10–20 takes the first band's color, and a roll
			// outside every band leaves the text empty. The output is "[color]name +roll
			// (min~max)", using the table's full range.
			foreach (CEquipRandColor color in basic2.AttDic[att].ColorList)
			{
				if (color.fMin <= data.RandomAttribute[att] && color.fMax >= data.RandomAttribute[att])
				{
					text = "[" +color.strColor + "]" + Single<CUIManager>.Instance.propertyTextArray[(int)att] + " +" + MGUtility.GetAttributeStr(data.RandomAttribute[att], att) + " (" + MGUtility.GetAttributeStr(basic2.AttDic[att].fMin, att) + "~" + MGUtility.GetAttributeStr(basic2.AttDic[att].fMax, att) + ")";
					break;
				}	
			}
			break;
		case eEquipArrtType.Suit:break;
		default:break;
		}
	    return text;
	}
		
	/// <summary>
	/// 装备更新随机属性
	/// </summary>
	public void SetRandAttUI(UIGrid parent, ref List<EquipAttributeItem> list, CEquipData data)
	{
		if(m_preAttribute==null)
		{
			m_preAttribute = Resources.Load("Back/EquipAttributeItem") as GameObject;
		}		
		byte index = 0;
		// Rows are matched to attributes by position, and a row is instantiated only when the list
		// runs short. For three attributes and a list of five, rows 0–2 are filled and rows 3–4
		// hidden; with a list of one, two rows are added.
		foreach (KeyValuePair<eAttribute, float> pair in data.RandomAttribute)
		{
			if (index >= list.Count)
			{
				GameObject go = Object.Instantiate(m_preAttribute) as GameObject;
				MGUtility.Attach(parent.gameObject, go);
				EquipAttributeItem tempICon = go.GetComponent<EquipAttributeItem>();
				list.Add(tempICon);
			}
			list[index].gameObject.SetActive(true);
			list[index].SetUI(eEquipArrtType.Random, data, pair.Key);
			index++;
		}
		for (; index < list.Count; index++)
		{
			list[index].gameObject.SetActive(false);
		}
		parent.Reposition();
	}
		
	/// <summary>
    /// 装备是否可以洗练
    /// </summary>
	public eRefineState CanRefine(ref CRefineInfo refineInfo, byte lockMatNum, CEquipLevel info)
	{
		// The fields are filled before any check returns, so callers can read the costs whatever
		// state comes back.
		refineInfo = new CRefineInfo();
		// Only the first coin entry is used, and its coin type indexes the account's coin array.
		// With no entry, both gold values stay 0 and the gold check passes; the material loop
		// below works the same way.
		foreach (KeyValuePair<CAccountData.eCoinType, uint> pair in info.NeedRefineGold)
		{
			refineInfo.needGoldNum = pair.Value;
            refineInfo.haveGoldNum = Single<CAccountData>.Instance.m_CoinArray[(byte)(int) pair.Key];
            break;
		}
	    foreach (KeyValuePair<ushort, ushort> pair in info.NeedRefineItem)
	    {	 
	        refineInfo.matID = pair.Key;
	        refineInfo.needMatNum = pair.Value;
	        refineInfo.haveMatNum = Single<CAccountData>.Instance.GetItemCount(pair.Key);
	        break;
	    }
	    refineInfo.LockMatID = info.usLockMatID;
			
		refineInfo.haveLockNum = Single<CAccountData>.Instance.GetItemCount(info.usLockMatID);
		// The first failing check is returned, in this order: lock material, gold, material, then
		// limits. Holding 1 lock item while 2 are needed gives lockMat even if gold is also short.
		if (refineInfo.haveLockNum < lockMatNum)
		{
			return eRefineState.lockMat;
		}
        if (refineInfo.haveGoldNum < refineInfo.needGoldNum)
        {
            return eRefineState.gold;
        }
	    if (refineInfo.haveMatNum < refineInfo.needMatNum)
	    {
            return eRefineState.mat;
        }
        // Each key is a limit type and each value its threshold: a level limit of 30 blocks an
        // account at level 25. A "cannot" entry blocks when reached, and "none" is skipped.
        foreach (KeyValuePair<byte, ushort> pair in info.limit)
        {
            switch ((eRefineLimit)pair.Key)
            {
                case eRefineLimit.cannot:
                    return eRefineState.limit;
                case eRefineLimit.none:
                    break;
                case eRefineLimit.level:
                    if (Single<CAccountData>.Instance.m_ucLevel < pair.Value)
                    {
                        return eRefineState.limit;
                    }
                    break;
                case eRefineLimit.vip:
                    if (Single<CAccountData>.Instance.m_ucVIPLevel < pair.Value)
                    {
                        return eRefineState.limit;
                    }
                    break;
            }
        }
	    return eRefineState.can;
    }	
}

/// <summary>
/// 洗练信息
/// </summary>
public class CRefineInfo 
{
	/// <summary>
	/// Filled by the refine check from the first material and coin entries and the account's lock
	/// item count.
	/// </summary>
	public ushort haveMatNum;
	public ushort needMatNum;
	public ushort matID;
	public uint needGoldNum;
	public uint haveGoldNum;
	public ushort haveLockNum;
	public ushort LockMatID;
}
/// <summary>
/// Random attribute table for one equipment ID; each entry holds the full roll range and the color
/// bands used by the description method.
/// </summary>
public class CEquipRandAttInfo 
{
	public ushort usID;
	public byte btCount;
	public Dictionary<eAttribute, CEquipRandAtt> AttDic = new Dictionary<eAttribute, CEquipRandAtt>();
}
public class CEquipRandAtt 
{
	public eAttribute AttType;
	public float fMin;
	public float fMax;
	public List<CEquipRandColor> ColorList = new List<CEquipRandColor>();
}
/// <summary>
/// Rolls between fMin and fMax, both inclusive, take strColor.
/// </summary>
public class CEquipRandColor 
{
	public float fMin;
	public float fMax;
	public string strColor;
}
