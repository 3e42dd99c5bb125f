/*
 * Reads a battle reward. Gained exp, current exp, gold and gem totals come first, then the item
 * map, in that order.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗奖励: 获得经验、当前经验、金币和钻石的新总数, 以及获得的道具 &lt;道具ID, 数量&gt;.
/// </summary>
public class SMsgS2CReward
{
    public uint uiGetExp;
    public uint uiCurExp;
    public uint uiGold;
    public uint uiGem;
    public Dictionary<ushort, ushort> GetItemMap = new Dictionary<ushort, ushort>();

    public SMsgS2CReward(CMsg Msg)
    {
        Msg.Deserialize(ref uiGetExp).Deserialize(ref uiCurExp).Deserialize(ref uiGold).Deserialize(ref uiGem).Deserialize(ref GetItemMap);
    }
}
