/// <summary>
/// Implicit values, from eDonateType at 0 to eLimit at 8.
/// </summary>
public enum eDonate
{
	eDonateType,
	eTypeName,
	ePic,
	eExp,
	eLegionReward,
	ePersonReward,
	eConsume,
	eCount,
	eLimit,
}
