/// <summary>
/// 公会技能升级.
/// </summary>
public class SMsgC2SGuildSkill : SMsgC2SBase
{
    public ushort usSkillID;

    public SMsgC2SGuildSkill() : base(eServerPrivate.MSG_CBM_REQ_GUILD_SKILL)
    {
    }

    /// <summary>
    /// Only the skill ID is written, and nothing is sent on construction.
    /// </summary>
    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(usSkillID);
    }
}
