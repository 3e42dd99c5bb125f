/*
 * Checks and simulates equipment upgrades against the player's account and per-level equipment
 * rows from GameConfig. Currencies come from m_CoinArray and items from m_ItemMap. A level-up
 * check compares the current level row's NeedLevelGold and NeedLevelItem costs with these
 * balances. A breakthrough check uses NeedThroughGold, NeedThrough and the row's Through marker.
 * AutoLevelUp runs repeated level-ups on the account data, totals their costs, then restores the
 * level. Other helpers sum attributes from level rows, random rolls, gems and set bonuses, and
 * turn experience into progress text or a fraction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipFunc : IEquip
{
    /// <summary>
    /// Scans from the current level for the first row whose Through exceeds the current
    /// breakthrough level, and returns that row's Level as the cap until the next breakthrough.
    /// Returns the top level (the last row) when there is no such row, as every breakthrough is
    /// done. Example: Through values [0,0,1,0,2], breakthrough 0, level 1: row 2 is found.
    /// </summary>
    public byte GetCurrentMaxLevel(CEquipData data)
    {
        // The list is indexed by level, so Count - 1 is the top level. The same indexing is used
        // in IsNeedThrough and AutoLevelUp.
        var level = Single<GameConfig>.Instance.GetEquipList(data.usEquipID);
        byte lv = (byte)(level.Count - 1);
        for (int i = data.ucEquipLevel; i < level.Count; i++)
        {
            if (level[i].Through != 0 && level[i].Through > data.ucThroughLv)
            {
                lv = level[i].Level;
                break;
            }
        }
        return lv;
    }

    /// <summary>
    /// Checks the player can pay one level-up. Each currency cost is compared with its balance, and
    /// each item must be present in the item map in at least the required amount. When SendMsg is
    /// true, a message is shown for the first check that fails.
    /// </summary>
    public bool MeetEquipData(CEquipData data, bool SendMsg = true)
    {
        //强化后装备等级
        var NewEquip = GetCurrentEquipLevel(data);
        var list = Single<GameConfig>.Instance.GetEquipList(data.usEquipID);
        //是否满级
		if(data.ucEquipLevel >= list.Count - 1)
		{
			if (SendMsg)
			{
                MGUtility.Message(Language.Get(21031));
			}
			return false;
		}
        foreach (var coin in NewEquip.NeedLevelGold)
        {
            // The coin type enum value is used directly as the index into m_CoinArray.
            if (Single<CAccountData>.Instance.m_CoinArray[(int)coin.Key] < coin.Value)
            {
                if (SendMsg)
                    MGUtility.Message(GetCoinType(coin.Key, coin.Value));
                return false;
            }
        }
        foreach (var item in NewEquip.NeedLevelItem)
        {
            // Presence is checked first so that the indexer read below cannot throw for an item
            // the player does not own.
            if (!Single<CAccountData>.Instance.m_ItemMap.ContainsKey(item.Key))
            {
                if (SendMsg)
                    MGUtility.Message(string.Format(Language.Get(1383), StringX.GetStringX(Single<GameConfig>.Instance.GetItemInfo(item.Key).sName)));
                return false;
            }
            if (Single<CAccountData>.Instance.m_ItemMap[item.Key] < item.Value)
            {
                if (SendMsg)
                    MGUtility.Message(string.Format(Language.Get(1383), StringX.GetStringX(Single<GameConfig>.Instance.GetItemInfo(item.Key).sName)));
                return false;
            }
        }
        return true;
    }

    //满足强化
    public bool IsNeedLevel(ulong itemID)
    {
        var data = Single<CAccountData>.Instance.GetEquipMap(itemID);
        if (data == null)
        {
            Debug.LogError("CEquipData is empty:" + itemID);
            return false;
        }
        // Messages are on here, so a failure is also reported to the player.
        return MeetEquipData(data);
    }

    //满足突破
    public bool IsNeedThrough(ulong itemID)
    {
        CEquipData data = Single<CAccountData>.Instance.GetEquipMap(itemID);
        if (data == null)
        {
            Debug.LogError("CEquipData is empty:" + itemID);
            return false;
        }
        // Once the breakthrough level reaches the global cap, no further breakthrough is possible.
        if (data.ucThroughLv >= GameGlobal.EquipThroughMax)
        {
            Debug.Log("当前最大突破等级");
            return false;
        }
        //突破后的装备等级
        CEquipLevel NewEquip = Single<GameConfig>.Instance.GetEquipLevelInfo(data.usEquipID, data.ucEquipLevel);
        var list = Single<GameConfig>.Instance.GetEquipList(data.usEquipID);
        if (list.Count <= data.ucEquipLevel)
        {
            Debug.LogError("list count error");
            return false;
        }
        // A breakthrough is allowed only when the current row's Through equals the next
        // breakthrough level. For example, with ucThroughLv 1 the row must have Through 2.
        if (list[(int)data.ucEquipLevel].Through != (data.ucThroughLv + 1))
        {
            Debug.Log("装备没有达到突破需求");
            return false;
        }
        
        // Unlike MeetEquipData, these failures only log and show nothing to the player.
        foreach (var coin in NewEquip.NeedThroughGold)
        {
            if (Single<CAccountData>.Instance.m_CoinArray[(int)coin.Key] < coin.Value)
            {
                Debug.Log("货币" + coin.Key + "不足" + coin.Value);
                return false;
            }
        }
        foreach (var item in NewEquip.NeedThrough)
        {
            if (!Single<CAccountData>.Instance.m_ItemMap.ContainsKey(item.Key))
            {
                Debug.Log("道具" + item.Key + "不足" + item.Value);
                return false;
            }
            if (Single<CAccountData>.Instance.m_ItemMap[item.Key] < item.Value)
            {
                Debug.Log("道具" + item.Key + "不足" + item.Value);
                return false;
            }
        }
        return true;
    }

    //自动强化（不发协议）
    public void AutoLevelUp(ulong itemID, out int upCount, out Dictionary<CAccountData.eCoinType, uint> goldDic, out Dictionary<ushort, ushort> itemDic)
    {
        // The outputs are set first, so an early return still hands back upCount 0 and empty
        // dictionaries.
        goldDic = new Dictionary<CAccountData.eCoinType, uint>();
        itemDic = new Dictionary<ushort, ushort>();
        upCount = 0;
        CEquipData data = Single<CAccountData>.Instance.GetEquipMap(itemID);
        if (data == null)
        {
            Debug.LogError("CEquipData is empty:" + itemID);
            return;
        }
        var list = Single<GameConfig>.Instance.GetEquipList(data.usEquipID);
        //是否超过最大等级
        if (data.ucEquipLevel >= list.Count - 1)
        {
			Debug.Log("当前最大等级");
            return;
        }
        //是否需要突破
        if (data.ucEquipLevel >= GetCurrentMaxLevel(data))
        {
            Debug.Log("装备未突破，当前最大等级");
            return;
        }
        byte startLevel = data.ucEquipLevel;
        // MeetEquipData checks a single step against the balances. MeetTotalCost also adds the
        // totals already counted, so the loop stops when the running total can no longer be paid.
        // Example: with 250 gold and 100 gold per level, passes 1 and 2 pass (100, 200) and pass 3
        // fails (300), giving upCount 2 and 200 gold.
        while (MeetEquipData(data, false))
        {
            CEquipLevel equip = Single<GameConfig>.Instance.GetEquipLevelInfo(data.usEquipID, data.ucEquipLevel);
            if (!MeetTotalCost(equip, goldDic, itemDic))
                break;
            //统计所消耗的货币
            foreach (var coin in equip.NeedLevelGold)
            {
                if (!goldDic.ContainsKey(coin.Key))
                {
                    goldDic.Add(coin.Key, coin.Value);
                }
                else
                {
                    goldDic[coin.Key] += coin.Value;
                }
            }
            foreach (var item in equip.NeedLevelItem)
            {
                if (!itemDic.ContainsKey(item.Key))
                {
                    itemDic.Add(item.Key, item.Value);
                }
                else
                {
                    itemDic[item.Key] += item.Value;
                }
            }
            // The shared account object is changed for now, so the next pass reads the next
            // level's row.
            data.ucEquipLevel++;
            upCount++;
        }
        // Puts the level back, so nothing is really upgraded; callers act on upCount and the
        // totals.
        data.ucEquipLevel = startLevel;
    }

    /// <summary>
    /// Checks one more step on top of the totals already counted. TryGetValue leaves used at 0 for
    /// keys not yet seen.
    /// </summary>
    private bool MeetTotalCost(CEquipLevel equip, Dictionary<CAccountData.eCoinType, uint> goldDic, Dictionary<ushort, ushort> itemDic)
    {
        foreach (var coin in equip.NeedLevelGold)
        {
            uint used;
            goldDic.TryGetValue(coin.Key, out used);
            if (Single<CAccountData>.Instance.m_CoinArray[(int)coin.Key] < used + coin.Value)
                return false;
        }
        foreach (var item in equip.NeedLevelItem)
        {
            ushort used;
            itemDic.TryGetValue(item.Key, out used);
            if (!Single<CAccountData>.Instance.m_ItemMap.ContainsKey(item.Key))
                return false;
            // ushort + ushort is computed as int here, so the sum is compared without wrapping.
            if (Single<CAccountData>.Instance.m_ItemMap[item.Key] < used + item.Value)
                return false;
        }
        return true;
    }

    public void LevelUp(ulong itemID)
    {

    }

    /// <summary>
    /// Only gold produces text: string 10837 formatted with the amount. Every other type ends in an
    /// empty string.
    /// </summary>
    string GetCoinType(CAccountData.eCoinType type, float value)
    {
        switch (type)
        {
            case CAccountData.eCoinType.eCT_Gold:
                {
                    return string.Format(Language.Get(10837), value);
                }
            case CAccountData.eCoinType.eCT_Gem:
                {
                    break;
                }
            case CAccountData.eCoinType.eCT_ArenaPoints:
                {
                    break;
                }
            case CAccountData.eCoinType.eCT_GuildActivity:
                {
                    break;
                }
            case CAccountData.eCoinType.eCT_CourageShop:
                {
                    break;
                }
            case CAccountData.eCoinType.eCT_DreamStone:
                {
                    break;
                }
            case CAccountData.eCoinType.eCT_LotteryPoints:
                {
                    break;
                }
            case CAccountData.eCoinType.eCT_CoinTypeMax:
                {
                    break;
                }
            default:
                break;
        }
        return string.Empty;
    }

    /// <summary>
    /// Sums main, assistant, random and gem attributes per attribute key. It returns null if any of
    /// the first three dictionaries is null.
    /// </summary>
    public Dictionary<eAttribute, float> GetAllAttr(CEquipData data)
    {
        var MainAttr = GetMainAttr(data);
        var AssistantAttr = GetAssistantAttr(data);
        var RandomAttr = GetRandomAttr(data);
        if (null == MainAttr || null == AssistantAttr || null == RandomAttr)
        {
            Debug.LogError("Attr is none");
            return null;
        }
        Dictionary<eAttribute, float> Total = new Dictionary<eAttribute, float>();
        foreach (var kv in MainAttr)
        {
            if (!Total.ContainsKey(kv.Key))
            {
                Total.Add(kv.Key, kv.Value);
            }
            else
            {
                Total[kv.Key] += kv.Value;
            }
        }
        foreach (var kv in AssistantAttr)
        {
            if (!Total.ContainsKey(kv.Key))
            {
                Total.Add(kv.Key, kv.Value);
            }
            else
            {
                Total[kv.Key] += kv.Value;
            }
        }
        foreach (var kv in RandomAttr)
        {
            if (!Total.ContainsKey(kv.Key))
            {
                Total.Add(kv.Key, kv.Value);
            }
            else
            {
                Total[kv.Key] += kv.Value;
            }
        }
        // Reads four gem slots; a gem ID of 0 marks an empty slot.
        for (int i = 0; i < 4; ++i)
        {
            var gemid = data.GemArray[i];
            if (0 == gemid) continue;
            CItem info = Single<GameConfig>.Instance.GetItemInfo(gemid);
            if (info == null)
            {
                Debug.LogError("GemID is wrong!:" + gemid);
                // An unknown gem ID returns the totals gathered so far and skips the slots after
                // it.
                return Total;
            }
            var gemAttr = Single<GameConfig>.Instance.GetGemAttributeDic(gemid);
            foreach (var kv in gemAttr)
            {
                if (!Total.ContainsKey(kv.Key))
                {
                    Total.Add(kv.Key, kv.Value);
                }
                else
                {
                    Total[kv.Key] += kv.Value;
                }
            }
        }
        return Total;
    }

    public Dictionary<eAttribute, float> GetMainAttr(CEquipData data)
    {
        return Single<GameConfig>.Instance.GetEquipLevelInfo(data.usEquipID, data.ucEquipLevel).MainAttribute;
    }

    public Dictionary<eAttribute, float> GetAssistantAttr(CEquipData data)
    {
        return Single<GameConfig>.Instance.GetEquipLevelInfo(data.usEquipID, data.ucEquipLevel).AssistantAttribute;
    }

    public Dictionary<eAttribute, float> GetRandomAttr(CEquipData data)
    {
        return data.RandomAttribute;
    }

    /// <summary>
    /// Counts equipped pieces per suit ID, where 0 means none. For each suit it applies only the
    /// bonus tier whose key equals the exact piece count. Example: 3 pieces of one suit apply tier
    /// 3 but not tier 2.
    /// </summary>
    public Dictionary<eAttribute, float> GetSuitAttr()
    {
        Dictionary<eAttribute, float> Total = new Dictionary<eAttribute, float>();
        Dictionary<ushort, byte> dic = new Dictionary<ushort, byte>();
        foreach (var suit in Single<CAccountData>.Instance.m_SuitArray)
        {
            if (suit == 0) continue;
            if (dic.ContainsKey(suit))
            {
                dic[suit]++;
            }
            else
            {
                dic.Add(suit, 1);
            }
        }
        foreach (var kv in dic)
        {
            var config = Single<GameConfig>.Instance.GetSuitDic(kv.Key);
            foreach (var kv2 in config)
            {
                if (kv2.Key == kv.Value)
                {
                    foreach (var kv3 in kv2.Value)
                    {
                        if (!Total.ContainsKey(kv3.Key))
                        {
                            Total.Add(kv3.Key, kv3.Value);
                        }
                        else
                        {
                            Total[kv3.Key] += kv3.Value;
                        }
                    }
                }
            }
        }
        return Total;
    }

    public byte GetPartType(CEquipData ed)
    {
        CEquipLevel cel = GetCurrentEquipLevel(ed);
        return cel.PartType;
    }

    public CEquipLevel GetDefEquipLevelById(ushort id)
    {
        return Single<GameConfig>.Instance.GetEquipLevelInfo(id, 0);
    }
    
    //下一级装备信息
    public CEquipLevel GetNextEquipLevel(CEquipData ed)
    {
        int EquipMaxCount = Single<GameConfig>.Instance.GetEquipList(ed.usEquipID).Count;
        // The level is clamped to the top, so at max level this returns the current row. Example:
        // Count 10 and level 9 give min(9, 10) = 9.
        return Single<GameConfig>.Instance.GetEquipLevelInfo(ed.usEquipID, (byte)Mathf.Min(EquipMaxCount - 1, ed.ucEquipLevel + 1));
    }

    //当前装备信息
    public CEquipLevel GetCurrentEquipLevel(CEquipData ed)
    {
        return Single<GameConfig>.Instance.GetEquipLevelInfo(ed.usEquipID, ed.ucEquipLevel);
    }

    public bool IsNeedEquipPut(CEquipData ed)
    {
        var item = GetItemByEd(ed);
        return
            Single<CAccountData>.Instance.m_ucLevel >= item.btLevel;
    }

    public CItem GetItemByEd(CEquipData ed)
    {
        // An ID of 0 returns null after logging. IsNeedEquipPut and GetEquipType read fields from
        // the result without a null check.
        if (0 == ed.usEquipID)
        {
            Debug.LogError("EquipDataID is 0");
            return null;
        }
        return Single<GameConfig>.Instance.GetItemInfo(ed.usEquipID);

    }

    public byte GetEquipType(CEquipData ed)
    {
        var item = GetItemByEd(ed);
        return item.btType;
    }

    public string GetExpDesc(CEquipData ed)
    {
        var max = Single<GameConfig>.Instance.GetMaxBreak(ed.usEquipID);
        // A max of 0 is shown as "Max" instead of a ratio.
        if (0 == max)
        {
            return Language.Get(21065) + "Max";
        }
        return Language.Get(21065) + ed.exp + "/" + max;
    }

    public float GetExpPercent(CEquipData ed)
    {
        var max = Single<GameConfig>.Instance.GetMaxBreak(ed.usEquipID);
        if (0 == max)
        {
            return 1f;
        }
        // Example: exp 30 and max 120 give 0.25. The float cast keeps the division fractional.
        return (float)ed.exp / max;
    }
}
