/// <summary>
/// One VIP level with its text and an unsigned level-up value.
/// </summary>
public struct SVIP
{
    public byte  btVIPLevel;
    public string text;
    public uint  uiVipLevelUp;
}
