//---------------------------Config enum---------------------------//
public enum eCfgTomorrowGift
{
	/// <summary>
	/// Implicit values run from TadkID at 0 to Pos at 7.
	/// </summary>
	TadkID,
	OpenDay,
	TimeRemain,
	Item,
	ModelID,
	DayRemain,
	Des,
	Pos
}
