/// <summary>
/// Explicit values 0 to 6, and eME_MaterialEffectMax is 7, one past the last.
/// </summary>
public enum eMaterialEffect
{
    eME_LightPower = 0,
    eME_Alpha = 1,
    eME_Color = 2,
    eME_OutlineSize = 3,
    eME_OutlineColor = 4,
    eME_Ice = 5,
    eME_Fossil = 6,
    eME_MaterialEffectMax = 7,
}
