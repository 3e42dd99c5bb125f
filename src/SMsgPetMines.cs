/// <summary>
/// 开始挖矿后矿点的数据: 类型、宠物、开始与结束时间.
/// </summary>
public class SMsgPetMines
{
    public byte ucType;
    public ushort usPetID;
    public uint uiMiningStartTime;
    public uint uiMiningEndTime;

    public SMsgPetMines(CMsg Msg)
    {
        // Reads the type, pet, and start and end times in that fixed order.
        Msg.Deserialize(ref ucType).Deserialize(ref usPetID).Deserialize(ref uiMiningStartTime).Deserialize(ref uiMiningEndTime);
    }
}
