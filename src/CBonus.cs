using System.Collections.Generic;

/// <summary>
/// 奖励: 金币, 钻石, 物品 (物品ID=数量). 各种活动奖励行的基类.
/// 消息中的顺序: 金币(u32), 钻石(u32), 物品表(u16 数量, 再每项 u16 物品ID, u16 数量).
/// </summary>
public class CBonus
{
    public uint uiGold;
    public uint uiGem;
    public Dictionary<ushort, ushort> GetItemMap = new Dictionary<ushort, ushort>();

    public CBonus()
    {
    }

    /// <summary>
    /// 从消息读出奖励; bAdd 为 true 时 (领奖回复) 把奖励加到账号上并提示.
    /// </summary>
    public CBonus(CMsg Msg, bool bAdd)
    {
        DeserializeBonus(Msg);
        if (bAdd)
        {
            AddToAccount();
        }
    }

    protected void DeserializeBonus(CMsg Msg)
    {
        Msg.Deserialize(ref uiGold)
            .Deserialize(ref uiGem)
            .Deserialize(ref GetItemMap);
    }

    /// <summary>
    /// 金币和钻石加到 m_CoinArray (先弹出增加的提示), 物品加到背包, 最后统一弹出获得物品提示.
    /// </summary>
    protected void AddToAccount()
    {
        CAccountData account = Single<CAccountData>.Instance;
        if (uiGold != 0)
        {
            uint gold = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] + uiGold;
            account.AddCoin(CAccountData.eCoinType.eCT_Gold, (int)gold, true);
            account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = gold;
        }
        if (uiGem != 0)
        {
            uint gem = account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] + uiGem;
            account.AddCoin(CAccountData.eCoinType.eCT_Gem, (int)gem, true);
            account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = gem;
        }
        foreach (KeyValuePair<ushort, ushort> item in GetItemMap)
        {
            account.AddItem(item.Key, item.Value, true, true);
        }
        account.PopUpAddItemMsg();
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }
}
