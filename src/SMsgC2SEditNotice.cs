/// <summary>
/// 编辑公会公告.
/// </summary>
public class SMsgC2SEditNotice : SMsgC2SBase
{
    public string notice;

    /// <summary>
    /// Nothing is sent on construction; notice is serialized from its value at send time.
    /// </summary>
    public SMsgC2SEditNotice() : base(eServerPrivate.MSG_CBM_REQ_EDIT_NOTICE)
    {
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(notice);
    }
}
