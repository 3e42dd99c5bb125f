using System.Collections.Generic;

/// <summary>
/// 魔王塔的一关 (BossTowerInfo 表一行, 列见 eCfgBossTowerInfo): 由 GameConfig.LoadBossTowerInfo 读入,
/// 按场景ID取, 也按层分组.
/// </summary>
public class CBossTowerInfo
{
    /// <summary>
    /// 关卡类型 (表中 Type 列)
    /// </summary>
    public enum eBossTowerType
    {
        Normal,
        Elite,
        Boss,
    }

    public ushort usSceneID;
    public byte btLayerID;
    public byte btTowerID;
    public eBossTowerType eBossType;
    public uint uiExp;
    public uint uiGold;
    public List<SItemCountInfo> RewardArray = new List<SItemCountInfo>();
    public ushort sweepExp;
    public ushort sweepGold;
    public List<SItemCountInfo> SweepRewardArray = new List<SItemCountInfo>();
    public string BossDepict;
    public string TowerPicture;
    /// <summary>
    /// 推荐战斗力
    /// </summary>
    public uint uiFighterValue;
    public byte btPlayCount;
    /// <summary>
    /// 通关宝箱物品
    /// </summary>
    public ushort usLevelBox;
    public List<ElementType> SceneTypeList;
    /// <summary>
    /// 层名
    /// </summary>
    public string strName;
    /// <summary>
    /// 进入条件 (eLimitType=值)
    /// </summary>
    public Dictionary<byte, ushort> LimitDic;
}
