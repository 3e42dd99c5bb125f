/// <summary>
/// Implicit values, from usID at 0 to Guide at 16.
/// </summary>
public enum ePlotTask
{
	usID,
	usNextID,
	btLevel,
	strName,
	usAcceptNPC,
	strAcceptContent,
	usSubmitNPC,
	strSubmitContent,
	btType,
	uiParam1,
	uiParam2,
	btChapter,
	uiExp,
	CoinDic,
	ItemDic,
	track,
	Guide,
}
