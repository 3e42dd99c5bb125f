/// <summary>
/// 请求公会列表的一页, 从 uiStartIndex 开始.
/// </summary>
public class SMsgC2SGuildList : SMsgC2SBase
{
    public uint uiStartIndex;

    public SMsgC2SGuildList() : base(eServerPrivate.MSG_CBM_REQ_GUILDLIST)
    {
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(uiStartIndex);
    }
}
