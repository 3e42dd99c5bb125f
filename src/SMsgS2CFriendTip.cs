/// <summary>
/// 好友提示: 好友关系信息和玩家简要信息.
/// </summary>
public class SMsgS2CFriendTip
{
    public SFriendInfo Info;
    public SMsgS2CRobbedInfo Tip;
}
