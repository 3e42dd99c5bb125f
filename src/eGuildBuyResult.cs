/// <summary>
/// Implicit values, with eGBR_None at 0 and eGBR_Fail at 3.
/// </summary>
public enum eGuildBuyResult
{
	eGBR_None,
	eGBR_Less,
	eGBR_Success,
	eGBR_Fail,
}
