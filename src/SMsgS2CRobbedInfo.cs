/// <summary>
/// 玩家简要信息(排行、掠夺、申请列表等共用): 角色ID、英雄ID、等级、名字、战斗力.
/// </summary>
public struct SMsgS2CRobbedInfo
{
    public uint uiCharID;
    public ushort usHeroID;
    public byte ucLevel;
    public string PlayerName;
    public uint uiBattleValue;

    public SMsgS2CRobbedInfo(CMsg Msg)
    {
        // Reads character ID, hero, level, name and battle value in that order. Every screen that
        // reuses this struct shares the layout.
        Msg.Deserialize(ref uiCharID).Deserialize(ref usHeroID).Deserialize(ref ucLevel).Deserialize(ref PlayerName).Deserialize(ref uiBattleValue);
    }
}
