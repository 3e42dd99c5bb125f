/*
 * Holds a list of sign-in rewards, each with an index, an item count and a VIP level.
 */
using System.Collections.Generic;

public struct SSiginData
{
    public struct SRewardData
    {
        public byte btIndex;
        public SItemCountInfo rewardItem;
        public byte vipLevel;
    }
    public List<SRewardData> dataList;
}
