/*
 * Answers wing questions for the UI from two sources: GameConfig's wing and item tables, and the
 * account's owned wings. GetItemState and GetLvUpState classify a wing, and CanExchange covers
 * models not yet owned. ShowRP combines these with an in-memory seen map, so a red dot disappears
 * once its wing is selected and returns when that model's wing ID changes. SubWingRedPoint records
 * the view and asks WingWindow, if it is open, to redraw that model.
 */
using System.Collections.Generic;

/// <summary>
/// 羽翼工具: 羽翼(物品ID)的模型、状态、升级与兑换条件和红点.
/// CAccountData.m_WingDic 为 已拥有的模型ID -> 已激活的羽翼ID, m_usWingID 为装备中的羽翼.
/// </summary>
public class WingUtility
{
    public static WingUtility Instance { get { return Single<WingUtility>.Instance; } }

    /// <summary>
    /// 玩家已看过红点的羽翼: 模型ID -> 羽翼ID (选中时记下, 直到该模型换了羽翼ID)
    /// </summary>
    private Dictionary<ushort, ushort> m_dicSeenRP = new Dictionary<ushort, ushort>();

    /// <summary>
    /// 羽翼的模型ID, 没有该羽翼时为 0
    /// </summary>
    public ushort GetModelID(ushort wingID)
    {
        CWingInfo info = Single<GameConfig>.Instance.GetWingInfo(wingID);
        if (info == null)
        {
            return 0;
        }
        return info.usModelID;
    }

    /// <summary>
    /// 升级后的羽翼, 已满级时为 null
    /// </summary>
    public CWingInfo GetNextWing(ushort wingID)
    {
        CItem nextItem = Single<GameConfig>.Instance.GetNextItemInfo(wingID);
        if (nextItem == null)
        {
            return null;
        }
        return Single<GameConfig>.Instance.GetWingInfo(nextItem.uiID);
    }

    public eItemState GetItemState(ushort wingID)
    {
        // The checks run in order: a worn wing reports use before the owned check, and an owned
        // wing never reaches CanExchange.
        if (Single<CAccountData>.Instance.m_usWingID == wingID)
        {
            return eItemState.use;
        }
        if (Single<CAccountData>.Instance.m_WingDic.ContainsValue(wingID))
        {
            return eItemState.activate;
        }
        if (CanExchange(wingID))
        {
            return eItemState.CanActivate;
        }
        return eItemState.CanNotActicate;
    }

    /// <summary>
    /// 已拥有的羽翼能否升级: 没有下一级(或下一级不需材料)为 maxLv, 材料不够为 material
    /// </summary>
    public eLevelUpState GetLvUpState(ushort wingID)
    {
        if (!Single<CAccountData>.Instance.m_WingDic.ContainsValue(wingID))
        {
            return eLevelUpState.none;
        }
        CItem nextItem = Single<GameConfig>.Instance.GetNextItemInfo(wingID);
        if (nextItem == null || nextItem.ComposeMaterialMap == null || nextItem.ComposeMaterialMap.Count == 0)
        {
            return eLevelUpState.maxLv;
        }
        ushort have = 0, need = 0, matID = 0;
        // A false result here means material is short. The have, need and matID outputs are not
        // read here.
        if (!MGUtility.GetMaterialInfo(nextItem.uiID, ref have, ref need, ref matID))
        {
            return eLevelUpState.material;
        }
        return eLevelUpState.can;
    }

    /// <summary>
    /// 未拥有该模型的羽翼, 且兑换材料足够
    /// </summary>
    public bool CanExchange(ushort wingID)
    {
        CWingInfo info = Single<GameConfig>.Instance.GetWingInfo(wingID);
        if (info == null)
        {
            return false;
        }
        // Owning any wing of this model blocks exchange. With model 7 already mapped to wing 701,
        // wing 702 of model 7 cannot be exchanged.
        if (Single<CAccountData>.Instance.m_WingDic.ContainsKey(info.usModelID))
        {
            return false;
        }
        ushort have = 0, need = 0, matID = 0;
        return MGUtility.GetMaterialInfo(wingID, ref have, ref need, ref matID);
    }

    /// <summary>
    /// 该模型格子是否显示红点: 能升级或能兑换, 且玩家还没看过这个羽翼
    /// </summary>
    public bool ShowRP(ushort modelID, ushort wingID)
    {
        ushort seenID;
        // Only the exact wing that was seen is muted. If model 7 was seen at wing 701 and now
        // holds 702, the dot can show again.
        if (m_dicSeenRP.TryGetValue(modelID, out seenID) && seenID == wingID)
        {
            return false;
        }
        // For an unowned wing GetLvUpState returns none, so only CanExchange can light the dot.
        // For an owned wing CanExchange is false, because its model key is present in m_WingDic.
        return GetLvUpState(wingID) == eLevelUpState.can || CanExchange(wingID);
    }

    /// <summary>
    /// 选中羽翼时消去它的红点
    /// </summary>
    public void SubWingRedPoint(ushort modelID, ushort wingID)
    {
        // Indexer assignment overwrites any earlier seen wing for the model, so the latest
        // selection wins.
        m_dicSeenRP[modelID] = wingID;
        RefreshRP(modelID, wingID);
    }

    /// <summary>
    /// 刷新羽翼界面上该模型格子的红点
    /// </summary>
    public void RefreshRP(ushort modelID, ushort wingID)
    {
        if (WingWindow.Instance != null)
        {
            WingWindow.Instance.RefreshRP(modelID, wingID);
        }
    }

    /// <summary>
    /// 有任一羽翼要显示红点(已拥有的按激活的羽翼, 未拥有的模型按表中每个羽翼)
    /// </summary>
    public bool AllShowRP()
    {
        foreach (KeyValuePair<ushort, ushort> pair in Single<CAccountData>.Instance.m_WingDic)
        {
            if (ShowRP(pair.Key, pair.Value))
            {
                return true;
            }
        }
        foreach (KeyValuePair<ushort, CWingInfo> pair in Single<GameConfig>.Instance.m_WingDic)
        {
            // Owned models were already checked with their active wing in the first loop, so their
            // table entries are skipped here; every table wing of an unowned model is tried.
            if (!Single<CAccountData>.Instance.m_WingDic.ContainsKey(pair.Value.usModelID) && ShowRP(pair.Value.usModelID, pair.Key))
            {
                return true;
            }
        }
        return false;
    }
}
