/// <summary>
/// 请求仇敌(宣战)公会信息, 构造即发送.
/// </summary>
public class CMsg_HostileGuild : SMsgC2SBase
{
    public uint uiGuildID;

    /// <summary>
    /// Each new instance sends one hostile-guild info request; the ID is assigned before
    /// SerializeSend.
    /// </summary>
    public CMsg_HostileGuild(uint guildID) : base(eServerPrivate.MSG_CBM_REQ_HOSTILE_GUILD_INFO)
    {
        uiGuildID = guildID;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // The payload is the guild ID alone, written with Serialize.
        Msg.Serialize(uiGuildID);
    }
}
