/*
 * Holds one timed lottery event read from a server message: its index, start time and last day,
 * pet, single and ten-draw prices, gift ids, ratio and mark item. The constructor deserializes at
 * once, so each instance is filled from the message it is built with.
 */
using UnityEngine;
using System;

public class CLimitLottery
{
    public ushort usIndex = 0;
    public uint uiStartTime = 0;
    public byte btLastDay = 0;
    public ushort PetId = 0;
    public uint uiOnePrice = 0;
    public uint uiTenPrice = 0;
    public byte btGiftID = 0;
    public byte btTenGiftID = 0;
    public Single fRatio = 0;
    public ushort usMarkItemID = 0;

    public CLimitLottery(CMsg Msg)
    {
        Deserialize(Msg);
    }

    /// <summary>
    /// Each read takes the next value from Msg, so this order and these field types must match the
    /// message layout; moving one read shifts every later field.
    /// </summary>
    public void Deserialize(CMsg Msg)
    {
        Msg.Deserialize(ref usIndex);
        Msg.Deserialize(ref uiStartTime);
        Msg.Deserialize(ref btLastDay);
        Msg.Deserialize(ref PetId);
        Msg.Deserialize(ref uiOnePrice);
        Msg.Deserialize(ref uiTenPrice);
        Msg.Deserialize(ref btGiftID);
        Msg.Deserialize(ref btTenGiftID);
        Msg.Deserialize(ref fRatio);
        Msg.Deserialize(ref usMarkItemID);
    }
}
