/// <summary>
/// Explicit values 1, 11, 21, 31, 41 and 51, each ten apart.
/// </summary>
public enum eNameColor
{
	eNC_White = 1,
	eNC_Green = 11,
	eNC_Blue = 21,
	eNC_Purple = 31,
	eNC_Orange = 41,
	eNC_Red = 51,
}
