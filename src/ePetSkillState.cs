/// <summary>
/// eRSS_Open is 0 and so the default, and eRSS_Close is 1.
/// </summary>
public enum ePetSkillState
{
	eRSS_Open,
	eRSS_Close,
}
