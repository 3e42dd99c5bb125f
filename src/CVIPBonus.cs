/// <summary>
/// VIP每日礼包的一档: VIP 等级达到 ucNeedLevel 可领.
/// </summary>
public class CVIPBonus : CBonus
{
    public byte ucIndex;
    public byte ucNeedLevel;
}
