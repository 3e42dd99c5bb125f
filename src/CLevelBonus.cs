/// <summary>
/// 每日送 (按等级) 的一档: 等级达到 ucNeedLevel 可领.
/// </summary>
public class CLevelBonus : CBonus
{
    public byte ucIndex;
    public byte ucNeedLevel;
}
