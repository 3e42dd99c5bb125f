
//在线赠送奖励
public class COnlineGiftInfo : CBonus
{
    public byte btIndex;
    public uint uiOnlineTime;

    public COnlineGiftInfo( CMsg Msg )
    {
        btIndex = 0;
        uiOnlineTime = 0;

        Deserialize( Msg );
    }

    /// <summary>
    /// Reads the fields in a fixed order: index, online time, gold, gem, then the item map.
    /// Reordering these calls would misread every later field.
    /// </summary>
    public void Deserialize( CMsg Msg )
    {
        Msg.Deserialize( ref btIndex )
             .Deserialize( ref uiOnlineTime )
            .Deserialize( ref uiGold )
            .Deserialize( ref uiGem )
            .Deserialize( ref GetItemMap );
    }
}
