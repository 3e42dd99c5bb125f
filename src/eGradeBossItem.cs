/// <summary>
/// Implicit values: normal is 0, levelCondition is 1, finish is 2.
/// </summary>
public enum eGradeBossItem
{
	normal,
	levelCondition,
	finish,
}
