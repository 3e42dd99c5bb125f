/*
 * Adapts the account's contract map to the BackBase interface so it can be checked for capacity
 * and sorted. Count reads the contract map directly, while MaxCount is borrowed from the wrapped
 * back. The cards therefore share the limit of that other back.
 */
using System.Collections.Generic;

/// <summary>
/// 变身卡背包：包装一个背包，变身卡与它共用上限
/// </summary>
public class ChangerCardBack : BackBase
{
    private BackBase m_Back;

    public ChangerCardBack(BackBase back)
    {
        m_Back = back;
    }

    public override int Count
    {
        get { return Single<CAccountData>.Instance.m_ContractMap.Count; }
    }

    public override int MaxCount
    {
        get { return m_Back.MaxCount; }
    }

    /// <summary>
    /// 按稀有度、等级从高到低重排变身卡，卡牌列表按此顺序显示
    /// </summary>
    public override void Sort()
    {
        Dictionary<ulong, CContractData> map = Single<CAccountData>.Instance.m_ContractMap;
        List<CContractData> list = new List<CContractData>(map.Values);
        list.Sort((a, b) =>
        {
            // Comparing b to a gives descending order, so a rarity 5 card comes before a rarity 3
            // card; a card ID missing from m_changeCardDic throws here.
            int rarity = Single<GameConfig>.Instance.m_changeCardDic[b.usCardID].Rarity.CompareTo(Single<GameConfig>.Instance.m_changeCardDic[a.usCardID].Rarity);
            if (rarity != 0)
            {
                return rarity;
            }
            int level = b.ucLevel.CompareTo(a.ucLevel);
            // When rarity and level are both equal, cards fall back to ascending card ID, so no
            // two cards compare equal and the result does not depend on the starting order.
            return level != 0 ? level : a.usCardID.CompareTo(b.usCardID);
        });
        // The shared account map is cleared and refilled in sorted order, keyed by uLIndex, so the
        // sort changes the map in place.
        map.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            map.Add(list[i].uLIndex, list[i]);
        }
    }
}
