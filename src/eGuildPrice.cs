/// <summary>
/// Explicit values 0, 1 and 2, from eItemID to eStartingPrice.
/// </summary>
public enum eGuildPrice
{
	eItemID = 0,
	eNeedDKP = 1,
	eStartingPrice = 2,
}
