/// <summary>
/// 公会主界面打开的子界面(TemplateChildUIBase.ShowGuildChildUI).
/// </summary>
public enum ChildType
{
    /// <summary>
    /// The members take implicit values in declaration order, DeclareWar 0 through InviteFriend 6.
    /// </summary>
    DeclareWar,     //宣战
    Welfare,        //福利
    Skill,          //公会技能
    Metallurgy,     //冶炼
    Suppress,       //降魔
    Exploration,    //探索
    InviteFriend,   //邀请好友
}
