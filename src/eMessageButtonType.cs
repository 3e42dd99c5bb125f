/// <summary>
/// Implicit values: eNone is 0, eConfirmButton is 1, eOKCancelButton is 2.
/// </summary>
public enum eMessageButtonType
{
	eNone,
	eConfirmButton,
	eOKCancelButton,
}
