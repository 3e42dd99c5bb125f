/// <summary>
/// Quality1 to Quality6 map to 0 to 5, and Max is 6, their count.
/// </summary>
public enum eResolveSet
{
	Quality1 = 0,
	Quality2 = 1,
	Quality3 = 2,
	Quality4 = 3,
	Quality5 = 4,
	Quality6 = 5,
	Max = 6,
}
