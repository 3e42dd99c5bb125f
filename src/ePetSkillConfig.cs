/// <summary>
/// eNumber is 0 and eProbability is 1 by implicit numbering.
/// </summary>
public enum ePetSkillConfig
{
	eNumber,
	eProbability,
}
