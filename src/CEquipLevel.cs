/*
 * Plain data for one enhance level of one equipment item. It holds the item's attributes at that
 * level and the currency and material costs to enhance, break, refine and decompose it. Currency
 * maps are keyed by coin type and material maps by item ID, with amounts as values.
 */
using System.Collections.Generic;

/// <summary>
/// 装备等级表（EquipLevel.txt）的一行：某件装备在某一强化等级的属性和升级、突破、洗练的消耗。
/// CEquipLevelConfig 按 eEquipLevel 的列填入 GameConfig._equipLevelInfo，每件装备一个按等级排列的列表。
/// </summary>
public class CEquipLevel
{
    public ushort ItemID;
    public byte Level;
    public Dictionary<eAttribute, float> MainAttribute;                     //主属性
    public Dictionary<eAttribute, float> AssistantAttribute;                //副属性
    public Dictionary<CAccountData.eCoinType, uint> NeedLevelGold;          //强化到下一级的货币
    public Dictionary<CAccountData.eCoinType, uint> NeedThroughGold;        //突破的货币
    public Dictionary<ushort, ushort> NeedLevelItem;                        //强化到下一级的材料
    public Dictionary<ushort, ushort> NeedThrough;                          //突破的材料
    public byte PartType;                                                   //部位
    public ushort Suit;                                                     //套装ID，0 为无
    /// <summary>
    /// 到这一级所需的突破等级，0 为不需要突破。
    /// </summary>
    public byte Through;
    public byte Base;                                                       //强化基础几率
    /// <summary>
    /// Per the field notes, the chance grows by this much per consecutive failure; for example,
    /// base 40 and addition 10 after two failures in ucLoseCount give 60.
    /// </summary>
    public byte Addition;                                                   //每次失败增加的几率
    /// <summary>
    /// Keys are eRefineLimit values stored as bytes.
    /// </summary>
    public Dictionary<byte, ushort> limit;                                  //洗练限制（eRefineLimit = 值）
    public Dictionary<CAccountData.eCoinType, uint> NeedRefineGold;         //洗练的货币
    public Dictionary<ushort, ushort> NeedRefineItem;                       //洗练的材料
    public ushort usLockMatID;                                              //洗练锁定属性的材料
    public uint DecomGold;                                                  //分解所得金币
    public List<ushort> DecomItem;                                          //分解所得物品
}
