using System.Collections.Generic;

/// <summary>
/// 宠物挖矿 (农场) 的一块地 (FamInfo 表一行, 列见 eCfgFamInfo): 由 GameConfig.LoadFamInfo 读入.
/// 金币和经验按 1, 4, 8 次收获各有两个值.
/// </summary>
public struct SFam
{
    public byte btNumber;
    public ushort usSceneID;
    public byte btGrade;
    public byte btVip;
    public float[] usGoldOne;
    public float[] usGoldFour;
    public float[] usGoldEight;
    public float[] usExpOne;
    public float[] usExpFour;
    public float[] usExpEight;
    /// <summary>
    /// 宠物品质=奖励物品
    /// </summary>
    public Dictionary<byte, ushort> usReward;
    public ushort usPillID;

    /// <summary>
    /// 按挖矿宠物的品质取奖励物品, 没有配置时为 0
    /// </summary>
    public ushort GetRewardItem(byte btQuality)
    {
        ushort itemID;
        if (usReward.TryGetValue(btQuality, out itemID))
        {
            return itemID;
        }
        return 0;
    }
}
