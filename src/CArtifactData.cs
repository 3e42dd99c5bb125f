/*
 * Holds one owned artifact's state read from a server message. Deserialize pops the four bytes,
 * then the id, then the cost map, so any reordering breaks parsing.
 */
using System.Collections.Generic;

public class CArtifactData : IS2C
{
    public ushort usId;
    public byte ucLevel;
    public byte ucForgeLevel;
    public byte ucLuck;
    public byte ucFailCount;
    public Dictionary<ushort, ushort> costDic;

    public void Deserialize(CMsg Msg)
    {
        ucLevel = Msg.PopU8();
        ucForgeLevel = Msg.PopU8();
        ucLuck = Msg.PopU8();
        ucFailCount = Msg.PopU8();
        usId = Msg.PopU16();
        costDic = Msg.PopDic<ushort, ushort>();
    }
}
