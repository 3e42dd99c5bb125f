/// <summary>
/// Three implicit values: ItemID is 0, Name is 1, Attribute is 2.
/// </summary>
public enum eCfgRuneAttribute
{
	ItemID,
	Name,
	Attribute,
}
