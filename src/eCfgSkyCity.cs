//---------------------------Config enum---------------------------//
public enum eCfgSkyCity
{
	/// <summary>
	/// Implicit values run from SceneID as 0 to BuyCountType as 9.
	/// </summary>
	SceneID,
	Icon,
	Force,
	Activity,
	RewardList,
	Count,
	Des,
	GiftID,
	WingID,
	BuyCountType,
}
