/// <summary>
/// Implicit values, from ePM_Cannot at 0 to ePM_Over at 3.
/// </summary>
public enum ePetMining
{
    ePM_Cannot,
    ePM_Empty,
    ePM_Proceed,
    ePM_Over,
}
