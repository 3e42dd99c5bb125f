/// <summary>
/// 双倍掉落活动：开始时间、持续天数和说明
/// </summary>
public class CDoubleDropBonus
{
    public uint uiStartTime;
    /// <summary>
    /// Held in a byte, so the duration tops out at 255 days.
    /// </summary>
    public byte btLastDay;
    public string strDes;
}
