/// <summary>
/// 公会战中一个丹炉的占领信息: 占领的公会和驻守的角色 (RoleTip.usHeroID 为 0 表示没有驻守).
/// 消息中的顺序: 公会ID(u32), 角色简要信息 (见 SMsgS2CRobbedInfo).
/// </summary>
public class CGuildFurnace
{
    public uint guildId;
    public SMsgS2CRobbedInfo RoleTip;

    public CGuildFurnace(CMsg Msg)
    {
        Msg.Deserialize(ref guildId);
        RoleTip = new SMsgS2CRobbedInfo(Msg);
    }
}
