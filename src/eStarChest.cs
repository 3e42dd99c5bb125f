/// <summary>
/// Single-member enum; eStarChestBitStart has the explicit value 28.
/// </summary>
public enum eStarChest
{
    eStarChestBitStart = 28
}
