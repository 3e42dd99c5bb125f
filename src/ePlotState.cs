/// <summary>
/// accecp is 0, complete 1, unaccept 2.
/// </summary>
public enum ePlotState
{
	accecp,  //接受了未完成
	complete, //完成
	unaccept, //未接受
}
