/// <summary>
/// eRefineLevel is 0 and eIntroduction is 1, numbered implicitly.
/// </summary>
public enum eEquipEffect
{
	eRefineLevel,
	eIntroduction,
}
