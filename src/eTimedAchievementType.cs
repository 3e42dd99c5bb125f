/// <summary>
/// Timed achievement kinds, numbered explicitly 0 to 4 without gaps.
/// </summary>
public enum eTimedAchievementType
{
    eTAT_Levle = 0,
    eTAT_PassAnyEctype = 1,
    eTAT_EquipLevelUp = 2,
    eTAT_PetPills = 3,
    eTAT_DarkDoor = 4,
};
