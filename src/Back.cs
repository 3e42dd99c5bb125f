/// <summary>
/// 装备背包：未穿戴的装备数量与背包上限
/// </summary>
public class Back : BackBase
{
    public override int Count
    {
        // Total in m_EquipMap minus GetEquipNum; for example, 30 held with 6 counted gives 24.
        get { return Single<CAccountData>.Instance.m_EquipMap.Count - Single<EquipUtility>.Instance.GetEquipNum(); }
    }

    public override int MaxCount
    {
        get { return GameGlobal.usEquipBackMaxNum; }
    }
}
