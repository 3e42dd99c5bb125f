/// <summary>
/// 其他玩家进入主城视野: 身份、名字、等级、称号、位置与外观(武器、衣服、翅膀、神器、契约卡、宠物、魔法阵).
/// </summary>
public class SMsgS2CEnterEyeshort
{
    public uint m_uiAccountID;
    public uint m_uiCharID;
    public string m_stNickName;
    public ushort m_usHeroID;
    public byte m_ucLevel;
    public byte m_ucTitle;
    /// <summary>
    /// These two floats give the spawn position in the main city. They are read right after the
    /// title and before the appearance IDs.
    /// </summary>
    public float m_fPosX;
    public float m_fPosY;
    public ushort m_usWeaponID;
    public ushort m_usFashionArmorID;
    public ushort m_usWingID;
    public ushort m_usGodID;
    public ushort m_usContractCardID;
    public ushort m_usCurrentPetID;
    public byte m_btMagicArrayID;

    public SMsgS2CEnterEyeshort(CMsg Msg)
    {
        // Reads the fields in exactly the declared order. Identity, name, hero, level and title
        // come first, then the position, then weapon, armor, wing, god, contract card, current pet
        // and magic array.
        Msg.Deserialize(ref m_uiAccountID).Deserialize(ref m_uiCharID).Deserialize(ref m_stNickName).Deserialize(ref m_usHeroID).Deserialize(ref m_ucLevel)
            .Deserialize(ref m_ucTitle).Deserialize(ref m_fPosX).Deserialize(ref m_fPosY).Deserialize(ref m_usWeaponID).Deserialize(ref m_usFashionArmorID)
            .Deserialize(ref m_usWingID).Deserialize(ref m_usGodID).Deserialize(ref m_usContractCardID).Deserialize(ref m_usCurrentPetID).Deserialize(ref m_btMagicArrayID);
    }
}
