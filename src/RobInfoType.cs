/// <summary>
/// Only two kinds: RobInfo_Act is 0 and RobInfo_Def is 1.
/// </summary>
public enum RobInfoType
{
	RobInfo_Act = 0,
	RobInfo_Def = 1
};
