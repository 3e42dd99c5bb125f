/// <summary>
/// Star condition kinds valued implicitly from 0; eSC_Skill0 to eSC_Skill9 are 13 to 22, and
/// eSC_Max is 25, the member count.
/// </summary>
public enum eStarCondition
{
	eSC_Live,
	eSC_Minute,
	eSC_HpPercent,
	eSC_HitCount,
	eSC_NotSkillHit,
	eSC_KillAssigned,
	eSC_BackstabCount,
	eSC_BackstabAssigned,
	eSC_DoubleHit,
	eSC_DownAssigned,
	eSC_Pet,
	eSC_Ice,
    eSC_IntervalTime,
	eSC_Skill0,
	eSC_Skill1,
	eSC_Skill2,
	eSC_Skill3,
	eSC_Skill4,
	eSC_Skill5,
	eSC_Skill6,
	eSC_Skill7,
	eSC_Skill8,
	eSC_Skill9,
    eSC_GetStar,
    eSC_GetStar1,
	eSC_Max
};
