/// <summary>
/// close is 0, the default value; CanBuy is 4.
/// </summary>
public enum eGrowState
{
	close,
	alreadyGet,
	canGet,
	canNotGet, //达到领取条件
	CanBuy,  //可以购买
	canNotBuy, //钻石不足, 不能购买

}
