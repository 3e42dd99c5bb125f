/// <summary>
/// Values 0 to 3 in declaration order.
/// </summary>
public enum eItemState
{
	use, //未激活时，点击使用
	activate, //点击激活
	CanActivate, //本身满足了激活条件
	CanNotActicate, //本身未满足激活条件
}
