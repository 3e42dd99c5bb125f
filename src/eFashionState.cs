/// <summary>
/// Explicit values 0 to 4, which match declaration order.
/// </summary>
public enum eFashionState
{
	eHasBeenEquip = 0,
	eCanActivate = 1,
	eTryOn = 2,
	eHasBeenActivate = 3,
	eNotActivate = 4,
}
