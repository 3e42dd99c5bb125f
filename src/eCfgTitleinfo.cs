//---------------------------Config enum---------------------------//
public enum eCfgTitleinfo
{
	/// <summary>
	/// Implicit values run from TitleID at 0 to Pos at 11.
	/// </summary>
	TitleID,
	TitleName,
	TitleType,
	Param1,
	Param2,
	TitleExpireTime,
	TitleDescription,
	ObtainDescription,
	PictureID,
	Rarity,
	Attribute,
	Pos,
}
