/*
 * Reads one lottery award tier from a message: its index and from–to range, then the gold, gem and
 * item rewards held in the inherited CBonus fields.
 */
using UnityEngine;



public class CLimitLotteryAwardInfo : CBonus
{
    public byte btIndex;        // 索引
    public ushort usFrom;       // 来自
    public ushort usTo;         // 奖励到
    
   

    public CLimitLotteryAwardInfo(CMsg Msg)
    {
        btIndex = 0;
        usFrom = 0;
        usTo = 0;
        Deserialize(Msg);
    }
    public void Deserialize(CMsg Msg)
    {
        Msg.Deserialize(ref btIndex);
        Msg.Deserialize(ref usFrom);
        Msg.Deserialize(ref usTo);
        Msg.Deserialize(ref uiGold);
        Msg.Deserialize(ref uiGem);
        Msg.Deserialize(ref GetItemMap);
    }
}
