//---------------------------Config enum---------------------------//
public enum eCfgVipShopItem
{
	/// <summary>
	/// Implicit values run from ItemID at 0 to PurchaseNumber at 4.
	/// </summary>
	ItemID,
	Number,
	PurchasePrice,
	PriceMax,
	PurchaseNumber,
}
