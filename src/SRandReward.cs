/*
 * Keys a list of item-count rewards to one 16-bit ID.
 */
using System.Collections.Generic;

public struct SRandReward
{
    public ushort ID;
    public List<SItemCountInfo> RandRewardList;
}
