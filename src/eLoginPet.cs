/// <summary>
/// Implicit values, from TaskID at 0 to OnlineTime at 5.
/// </summary>
public enum eLoginPet
{
	TaskID,
	Order,
	OpenDay,
	ItemID,
	ItemCount,
	OnlineTime,
}
