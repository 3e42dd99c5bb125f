/// <summary>
/// Implicit values, from None at 0 to MaxLevel at 4.
/// </summary>
public enum eMagicState
{
	None,
	Metiral,
	Level,
	Can,
	MaxLevel,
}
