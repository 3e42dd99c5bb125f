/// <summary>
/// 公会战搜索对手: ucSearch 为 1 搜索、0 取消, uiLastGuildID 为上一个遇到的对手, 构造即发送.
/// </summary>
public class CMsg_SearchGuild : SMsgC2SBase
{
    public byte ucSearch;
    public uint uiLastGuildID;

    public CMsg_SearchGuild(byte search, uint lastGuildID) : base(eServerPrivate.MSG_CBMR_REQ_SEARCH_GUILD)
    {
        ucSearch = search;
        uiLastGuildID = lastGuildID;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(ucSearch).Serialize(uiLastGuildID);
    }
}
