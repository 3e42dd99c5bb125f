/// <summary>
/// Implicit values 0 to 2, with ePF_Max at 3, equal to their count.
/// </summary>
public enum eProfession
{
	ePF_Warrior,
	ePF_Assassin,
	ePF_Master,
	ePF_Max,
}
