/// <summary>
/// Main through Suit take 0 to 3, and Max takes 4, their count.
/// </summary>
public enum eEquipArrtType
{
	Main,
	Assistant,
	Random,
	Suit,
	Max,
}
