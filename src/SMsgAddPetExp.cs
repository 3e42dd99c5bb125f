/// <summary>
/// 宠物吃经验丹的结果: 宠物、新等级与经验, 用掉的道具和数量.
/// </summary>
public class SMsgAddPetExp
{
    public ushort usPetID;
    public byte ucPetLV;
    public uint uiPetExp;
    public ushort usUseItemID;
    public ushort usItemCounts;

    public SMsgAddPetExp(CMsg Msg)
    {
        // Fields are read one after another from the same message in this fixed order, so the
        // order must match the message layout.
        Msg.Deserialize(ref usPetID).Deserialize(ref ucPetLV).Deserialize(ref uiPetExp).Deserialize(ref usUseItemID).Deserialize(ref usItemCounts);
    }
}
