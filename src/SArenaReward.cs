/// <summary>
/// Links an unsigned start and end range to arena-point and gem amounts.
/// </summary>
public struct SArenaReward
{
    public uint usLimitStart;
    public uint usLimitEnd;
    public ushort usArenaPoints;
    public ushort usGem;
}
