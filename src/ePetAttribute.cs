/// <summary>
/// Implicit values, from ePetID at 0 to eMaxRandomRange at 8.
/// </summary>
public enum ePetAttribute
{
	ePetID,
	ePetName,
	eQuality,
	eNeedGold,
	eNeedItem,
	eMinAptitude,
	eMaxAptitude,
	eMinRandomRange,
	eMaxRandomRange,
}
