/// <summary>
/// 战斗者身上的一个技能: 配置和冷却结束时间
/// </summary>
public class CSkillItem
{
    public CSkillConfig SkillCfg;
    public float fCDTimeup;

    public CSkillItem(CSkillConfig cfg)
    {
        SkillCfg = cfg;
    }
}
