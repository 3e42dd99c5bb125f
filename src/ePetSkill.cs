/// <summary>
/// After ePetSkill 0 and ePetTalentSkill 1, the eight passive slots take 2 to 9, and ePS_MAX is 10.
/// </summary>
public enum ePetSkill
{
	ePetSkill,
	ePetTalentSkill,
	ePetPassiveSkill1,
	ePetPassiveSkill2,
	ePetPassiveSkill3,
	ePetPassiveSkill4,
	ePetPassiveSkill5,
	ePetPassiveSkill6,
	ePetPassiveSkill7,
	ePetPassiveSkill8,
	ePS_MAX,
}
