/// <summary>
/// 请求公会成员列表中 uiStartIndex 到 uiEndIndex 的一段, 构造即发送.
/// </summary>
public class SMsmC2SRequestGuildMembers : SMsgC2SBase
{
    public uint uiGuildID;
    public uint uiStartIndex;
    public uint uiEndIndex;

    public SMsmC2SRequestGuildMembers(uint guildID, uint startIndex, uint endIndex) : base(eServerPrivate.MSG_CBMR_REQ_GUILDMEMBERS)
    {
        uiGuildID = guildID;
        uiStartIndex = startIndex;
        uiEndIndex = endIndex;
        // The three fields are assigned before SerializeSend, so the request carries these
        // arguments.
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // Writes the guild ID, then the start index, then the end index.
        Msg.Serialize(uiGuildID).Serialize(uiStartIndex).Serialize(uiEndIndex);
    }
}
