/// <summary>
/// Implicit values, with eLR_Wrong at 0 and eLR_BanAccount at 4.
/// </summary>
public enum eLoginResult
{
	eLR_Wrong,
	eLR_Success,
	eLR_GuestLogin,		
	eLR_KickBoth,	
	eLR_BanAccount,	
}
