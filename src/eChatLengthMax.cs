/// <summary>
/// A single member, named like its enum, holds the constant 140.
/// </summary>
public enum eChatLengthMax
{
    eChatLengthMax = 140,
}
