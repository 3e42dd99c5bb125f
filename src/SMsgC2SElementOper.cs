/// <summary>
/// 元素之心(符文)操作: 在 ucElementPosition 槽位镶嵌(bPutOn)或取下 usItemID.
/// </summary>
public class SMsgC2SElementOper : SMsgC2SBase
{
    public bool bPutOn;
    public byte ucElementPosition;
    public ushort usItemID;

    public SMsgC2SElementOper() : base(eServerPrivate.MSG_CBM_REQ_ELEMENT_OPER)
    {
    }

    protected override void Serialize(CMsg Msg)
    {
        // bPutOn goes out as one byte, 1 for put on and 0 for take off, before the slot and the
        // item ID.
        Msg.Serialize((byte)(bPutOn ? 1 : 0)).Serialize(ucElementPosition).Serialize(usItemID);
    }
}
