/// <summary>
/// Explicit values 0 to 4, given in declaration order.
/// </summary>
public enum eGuideEventType
{
	Repeat = 0,
	Private = 1,
	Dispark = 2,
	Keep = 3,
	Continue = 4,
}
