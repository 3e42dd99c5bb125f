/// <summary>
/// 聚宝盆 (七日聚宝盆) 的一天: 花 uiActivatePrice 钻石激活 ucType 档, 激活后第 ucOpenDay 天可领.
/// </summary>
public class CCornucopiaBonus : CBonus
{
    public byte ucIndex;
    public byte ucType;
    public byte ucOpenDay;
    /// <summary>
    /// 从开启起可激活的天数
    /// </summary>
    public byte ucActivateTime;
    /// <summary>
    /// 激活后可领取的天数
    /// </summary>
    public byte ucBonusTime;
    public uint uiActivatePrice;
    public uint OpenTime;
}
