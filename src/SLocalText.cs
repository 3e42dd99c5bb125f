/// <summary>
/// Links a 16-bit item ID to its message text.
/// </summary>
public struct SLocalText
{
    public ushort itemId;
    public string message;
}
