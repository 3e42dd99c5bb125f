/// <summary>
/// Five fields from 0: level, experience, members, and contribution and liveness limits.
/// </summary>
public enum eCfgGuild
{
    LegionLevel = 0,
	LegionExp,
	LegionMembers,
    ContributionLimit,
    LivenessLimit
}
