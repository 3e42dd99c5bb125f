//---------------------------Config enum---------------------------//
public enum eCfgSuit
{
	/// <summary>
	/// SuitID takes the implicit value 0 and SuitName takes 1.
	/// </summary>
	SuitID,
	SuitName
}
