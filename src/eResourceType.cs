/// <summary>
/// Implicit values, from eRT_Unknown at 0 to eRT_Pets at 8.
/// </summary>
public enum eResourceType
{
	eRT_Unknown,
	eRT_Scene,
	eRT_Character,
	eRT_NPC,
    eRT_WeaponL,
    eRT_WeaponR,
    eRT_Particle,
    eRT_Audio,
    eRT_Pets,
}
