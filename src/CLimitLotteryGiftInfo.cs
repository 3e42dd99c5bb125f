/*
 * Reads one point chest from a message: its index and required points, then the CBonus gold, gem
 * and item rewards. CTempScore is a separate rank, name and score holder built through its static
 * AddData factory.
 */
using UnityEngine;
using System;



public class CLimitLotteryGiftInfo : CBonus
{
    public byte btIndex;                // 索引
    public uint uiNeedPoint;            // 所需点数
    

    public CLimitLotteryGiftInfo(CMsg Msg)
    {
        btIndex = 0;
        uiNeedPoint = 0;
        Deserialize(Msg);
    }

    public void Deserialize(CMsg Msg)
    {
        Msg.Deserialize(ref btIndex);
        // uiNeedPoint is later compared with the account's lottery points to decide whether the
        // chest can be claimed.
        Msg.Deserialize(ref uiNeedPoint);
        Msg.Deserialize(ref uiGold);
        Msg.Deserialize(ref uiGem);
        Msg.Deserialize(ref GetItemMap);
    }
}
 public class CTempScore{
     
     public ushort Rank;
     public String Name;
     public ushort Score;

     public CTempScore()
     {
     }

     public static CTempScore AddData(ushort Rank, String Name, ushort Score)
     {
         CTempScore TempData = new CTempScore();
         TempData.Rank = Rank;
         TempData.Name = Name;
         TempData.Score = Score; return TempData;
     }
}
