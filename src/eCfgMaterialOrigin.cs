/// <summary>
/// Six implicitly numbered members, from ItemID at 0 through ShopType at 5.
/// </summary>
public enum eCfgMaterialOrigin
{
	ItemID,
	Name,
	UI,
	MapParam,
	Picture,
	ShopType,
}
