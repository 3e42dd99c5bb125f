/// <summary>
/// Three pet tabs numbered 0 to 2; Max is 3, the tab count.
/// </summary>
public enum PetTabType
{
	Pet_Attribute = 0,
	Pet_Skill = 1,
	Pet_Qualifications = 2,
	Max = 3
};
