/// <summary>
/// Explicit values with gaps: 0 to 5, 8, 10, 13 to 17, and 19; other numbers name no member.
/// </summary>
public enum eParticleType
{
    eBT_None = 0, 
    eBT_Ray = 1, 
    eBT_Convolute = 2, 
    eBT_Penetration = 3, 
    eBT_TimeVehicles = 4, 
    eBT_PositionVehicles = 5, 

    eBT_Position = 8, 

    eBT_IsBullets = 10, 

    eBT_FootPos = 13, 
    eBT_Keep = 14, 
    eBT_LeftHand = 15, 
    eBT_RightHand  = 16, 
    eBT_Chest = 17, 

    eBT_Hit = 19, 
}
