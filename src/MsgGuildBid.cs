/// <summary>
/// 对拍卖物品 usItemID 出价 uiPrice, 构造即发送.
/// </summary>
public class MsgGuildBid : SMsgC2SBase
{
    public ushort usItemID;
    public uint uiPrice;

    public MsgGuildBid(CAuctionInfo info, uint price) : base(eServerPrivate.MSG_CBM_REQ_BID)
    {
        usItemID = info.usItemID;
        uiPrice = price;
        // Sent from the constructor, so both fields must be set before this call.
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // Item id comes first, then the price.
        Msg.Serialize(usItemID).Serialize(uiPrice);
    }
}
