/// <summary>
/// 在公会探险商店购买 usCount 个 usItemID, 构造即发送.
/// </summary>
public class SMsgC2SBuyGuildExploreShop : SMsgC2SBase
{
    public ushort usItemID;
    public ushort usCount;

    public SMsgC2SBuyGuildExploreShop(ushort itemID, ushort count) : base(eServerPrivate.MSG_CBM_REQ_BUY_EXPLORE_SHOP)
    {
        usItemID = itemID;
        usCount = count;
        // The fields are set before SerializeSend because Serialize reads them; the item ID is
        // written before the count.
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(usItemID).Serialize(usCount);
    }
}
