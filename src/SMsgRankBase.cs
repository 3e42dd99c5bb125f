/// <summary>
/// 排行榜玩家的基本信息与外观(用于查看模型).
/// </summary>
public struct SMsgRankBase
{
    public uint uiIndex;
    public uint uiCharID;
    public string PlayerName;
    public ushort usHeroID;
    public ushort usFashionWeaponID;
    public ushort usFashionArmorID;
    public ushort usFashionWingID;
    public ushort usGodID;
    public CEquipData[] EquipArray;

    public SMsgRankBase(CMsg Msg)
    {
        Msg.Deserialize(ref uiIndex).Deserialize(ref uiCharID).Deserialize(ref PlayerName).Deserialize(ref usHeroID)
            .Deserialize(ref usFashionWeaponID).Deserialize(ref usFashionArmorID).Deserialize(ref usFashionWingID).Deserialize(ref usGodID);
        // The number of equipment blocks is not sent. Exactly GameGlobal.EquipMax blocks are read,
        // so the sender must write that many after the appearance fields.
        EquipArray = new CEquipData[GameGlobal.EquipMax];
        for (int i = 0; i < EquipArray.Length; i++)
        {
            // Each SMsgEquipData consumes one equipment block from Msg. Only its CEquipData is
            // kept, at the same slot index.
            EquipArray[i] = new SMsgEquipData(Msg).data;
        }
    }
}
