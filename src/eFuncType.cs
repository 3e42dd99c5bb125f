/// <summary>
/// 3 has no name; compound is set to 4 explicitly.
/// </summary>
public enum eFuncType
{
	empty, // 这儿只是一个占位符
	sell, //点击出售物品
	use, //点击使用
	compound = 4 //合成面板
}
