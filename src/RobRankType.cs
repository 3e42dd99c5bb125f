/// <summary>
/// Two rank lists: the glory rank is 0 and the shame rank is 1.
/// </summary>
public enum RobRankType
{
	Glory_Rank = 0,
	Shame_Rank = 1
};
