/// <summary>
/// 充值返利活动：返利比例、开始时间与持续天数
/// </summary>
public class CRebateBonus
{
    public float fRatio;
    public uint uiStartTime;
    public byte btLastDay;
}
