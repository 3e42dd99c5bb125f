/// <summary>
/// VIP每日礼包的一档: VIP 等级达到 ucNeedLevel 可领.
/// </summary>
public class CVIPBonus : CBonus
{
    public byte ucIndex;
    public byte ucNeedLevel;

    public CVIPBonus()
    {
    }

    /// <summary>
    /// 从 VIP 礼包信息的回复读一档: 序号, 所需 VIP 等级, 再是奖励 (金币, 钻石, 物品).
    /// </summary>
    public CVIPBonus(CMsg Msg)
    {
        Msg.Deserialize(ref ucIndex).Deserialize(ref ucNeedLevel);
        DeserializeBonus(Msg);
    }
}
