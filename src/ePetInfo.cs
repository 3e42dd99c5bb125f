/// <summary>
/// Implicit values, from ePetID at 0 to eExp at 13.
/// </summary>
public enum ePetInfo
{
	ePetID,
	ePetName,
	eModleID,
	eStar,
	eActiveSkill,
	eTalentSkill,
	ePassiveSkill,
	eAIID,
	eArenaID,
	eSize,
	eUISize,
	eUIPos,
	eUIRotation,
	eExp,
}
