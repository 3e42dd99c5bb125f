/// <summary>
/// none is 0, the default.
/// </summary>
public enum ePlotGuideType
{
	none, //没有引导
	have, //存在引导
}
