/// <summary>
/// Values 0 to 3 in declaration order.
/// </summary>
public enum eRobResultType
{
	eRRT_RobSuccess,		//夺宝成功
	eRRT_RobFailed,			//夺宝失败
	eRRT_RevengeSuccess,	//复仇成功
	eRRT_RevengeFailed,		//复仇失败
}
