//---------------------------Config enum---------------------------//
public enum eCfgPay
{
	/// <summary>
	/// Implicit values run from ID at 0 to PayCode at 12.
	/// </summary>
	ID,
	PayLevel,
	ChannelID,
	MoneyCost,
	DiamondGet,
	DiamondGift,
	DiamondGift1stTime,
	PrivilegeTime,
	PictureID,
	Title,
	Text,
	Text1stTime,
	PayCode
}
