/// <summary>
/// eRob_Fight is 0 and eRevenge_Fight 1.
/// </summary>
public enum eRobFightType
{
	eRob_Fight,		//出战
	eRevenge_Fight,		//复仇
}
