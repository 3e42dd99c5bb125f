/// <summary>
/// 公会技能升级结果: 被替换的旧技能和新技能.
/// </summary>
public class SMsgS2CGuildSkill
{
    public ushort usRemoveSkillID;
    public ushort usAddSkillID;
}
