/// <summary>
/// An item ID with its count; each fits in 0 to 65535.
/// </summary>
public struct SItemCountInfo
{
    public ushort usItemId;
    public ushort usCount;
}
