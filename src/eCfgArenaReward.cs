/// <summary>
/// Four fields from 0: two limits, arena points and gem.
/// </summary>
public enum eCfgArenaReward
{
    Limit1 = 0,
    Limit2,
    ArenaPoints,
    Gem
}
