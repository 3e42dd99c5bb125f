/// <summary>
/// empty holds 0 so the real types start at 1; Max is 5.
/// </summary>
public enum eSaveType
{
	empty,//单纯为了占位
	prop,
	material,
	pet,
	Decompose,//固定分解用
	Max,
}
