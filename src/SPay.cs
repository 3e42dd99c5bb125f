/// <summary>
/// One payment option: ID, channel, VIP level, picture, money cost, diamonds gained and gifted, a
/// monthly-card flag, remaining time and three texts.
/// </summary>
public struct SPay
{
    public int     ID;
    public ushort  usChannelID;  //渠道ID
    public byte    btPayLevel;  //vip等级
    public string  pictureID;
    public uint    MoneyCost;    //充值钱数
    public ushort  DiamondGet; //钻石获得数量
    public ushort  DiamondGift; //砖石赠送
	public bool    MonthlyCard;
    public uint    uiRemainTime;
	public string  title;
	public string  text;
	public string  Text1stTime;
   
}
