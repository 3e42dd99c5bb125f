/// <summary>
/// Links an item ID to a compound ID; both are unsigned 16-bit.
/// </summary>
public struct SItemCompound
{
    public ushort usItemId;
    public ushort usCompoundId;
}
