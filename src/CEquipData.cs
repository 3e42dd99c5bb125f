/*
 * Plain data for one piece of equipment: which item it is, its enhance and break progress, its gem
 * slots and its refined random attributes.
 */
using System.Collections.Generic;

/// <summary>
/// 一件装备的实例数据：穿戴的在 CAccountData.m_EquipArray（按部位），背包里的在 m_EquipMap（按唯一ID）。
/// </summary>
public class CEquipData
{
    /// <summary>
    /// 宝石孔：eGemMax 为最后一个孔的序号。
    /// </summary>
    public enum eGemMax
    {
        eGem1,
        eGem2,
        eGem3,
        eGemMax,
    }

    public ushort usEquipID;            //物品ID，0 为未穿戴
    public byte ucEquipLevel;           //强化等级，也是 EquipLevel 表中该装备的行序号
    public byte ucThroughLv;            //突破等级
    public byte ucLoseCount;            //强化连续失败次数
    public byte ucState;                //1 为已穿戴
    public uint exp;                    //突破经验
    /// <summary>
    /// 各孔镶嵌的宝石物品ID，0 为空孔。
    /// </summary>
    public ushort[] GemArray = new ushort[(int)eGemMax.eGemMax + 1];
    /// <summary>
    /// 随机属性（洗练所得）。
    /// </summary>
    public Dictionary<eAttribute, float> RandomAttribute = new Dictionary<eAttribute, float>();
}
