/*
 * For one buy type and coin type, maps byte keys to VIP entries, each with a level, a count and a
 * list of gem costs.
 */
using System.Collections.Generic;

public struct SBuyCount
{
    public struct sVipCount
    {
        public byte btLevel;
        public byte btCount;
        public List<ushort> costGemList;
    }
    public byte btType;
    public CAccountData.eCoinType coinType;
    public Dictionary<byte, sVipCount> vipCountList;
}
