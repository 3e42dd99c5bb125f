/// <summary>
/// 公会战中一个丹炉的占领信息: 占领的公会和驻守的角色 (RoleTip.usHeroID 为 0 表示没有驻守).
/// </summary>
public class CGuildFurnace
{
    public uint guildId;
    public SMsgS2CRobbedInfo RoleTip;
}
