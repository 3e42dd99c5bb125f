public struct SLegion
{
    /// <summary>
    /// One row per guild level; LegionMembers is a byte, so capacity is at most 255.
    /// </summary>
    public byte LegionLevel;       //军团等级
    public uint LegionExp;         //军团经验
    public byte LegionMembers;     //可容纳成员数量
}
