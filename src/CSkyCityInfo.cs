using System.Collections.Generic;

/// <summary>
/// 天空之城关卡 (SkyCityInfo.txt 一行, 列见 eCfgSkyCity): 由 GameConfig.LoadSkyCityConfig 读入, 按场景ID取.
/// </summary>
public class CSkyCityInfo
{
    public ushort usSceneID;
    public string strIcon;
    /// <summary>
    /// 推荐战斗力
    /// </summary>
    public uint uiFightability;
    /// <summary>
    /// 消耗体力
    /// </summary>
    public ushort usEnergy;
    /// <summary>
    /// 奖励物品ID
    /// </summary>
    public List<ushort> AwardList;
    /// <summary>
    /// 每日次数
    /// </summary>
    public ushort usCount;
    public string strDes;
    public ushort usGiftID;
    public List<ushort> WingList;
    public eBuyCountType BuyCountType;
}
