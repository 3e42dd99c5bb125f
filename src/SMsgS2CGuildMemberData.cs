/// <summary>
/// 公会成员: 成员信息和玩家简要信息.
/// </summary>
public class SMsgS2CGuildMemberData
{
    public SGuildMemberInfo info;
    public SMsgS2CRobbedInfo robbed;

    /// <summary>
    /// 职位名称, 以职位枚举名为语言键.
    /// </summary>
    public string GetJobName()
    {
        return Language.Get(((CGuildInfo.eJobTitle)info.btJobTitle).ToString());
    }
}
