/// <summary>
/// 宠物技能栏开启几率
/// </summary>
public class CPetSkillRate
{
    public float fProbability;
}
