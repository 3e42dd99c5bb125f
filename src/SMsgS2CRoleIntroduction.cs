/// <summary>
/// 选角界面的一个角色: 角色ID、名字、等级、英雄与外观、宠物、神器、魔法阵和身上的装备.
/// </summary>
public class SMsgS2CRoleIntroduction
{
    public uint uiCharacterID;
    public string NickName;
    public byte ucLevel;
    public ushort usHeroID;
    public ushort usWeaponID;
    public ushort usFashionArmor;
    public ushort usFashionWing;
    public ushort usPetID;
    public ushort usGodID;
    public byte btMagicArrayID;
    /// <summary>
    /// The array is created by the field initializer before the constructor body runs. Its Length,
    /// EquipMax, therefore fixes how many equipment blocks are read.
    /// </summary>
    public CEquipData[] m_EquipArray = new CEquipData[GameGlobal.EquipMax];

    public SMsgS2CRoleIntroduction(CMsg Msg)
    {
        Msg.Deserialize(ref uiCharacterID).Deserialize(ref NickName).Deserialize(ref ucLevel).Deserialize(ref usHeroID).Deserialize(ref usWeaponID)
            .Deserialize(ref usFashionArmor).Deserialize(ref usFashionWing).Deserialize(ref usPetID).Deserialize(ref usGodID).Deserialize(ref btMagicArrayID);
        // One equipment block is read per slot, after the magic array byte. The sender must supply
        // EquipMax blocks, and only each block's data is kept.
        for (int i = 0; i < m_EquipArray.Length; i++)
        {
            m_EquipArray[i] = new SMsgEquipData(Msg).data;
        }
    }
}
