/// <summary>
/// 血脉红点: 某条血脉当前点位还能升级且升级材料足够
/// </summary>
public class BloodRed
{
    public bool IsMeet(eBloodType type)
    {
        if (!Single<GameConfig>.Instance.m_Blood.ContainsKey((byte)type))
        {
            return false;
        }
        // A blood line with no saved progress is treated as point 1, level 0.
        byte ucIndex = 1;
        byte ucLevel = 0;
        CBloodData data;
        if (Single<CAccountData>.Instance.m_BloodDic.TryGetValue((byte)type, out data))
        {
            ucIndex = data.ucIndex;
            ucLevel = data.ucLevel;
        }
        CBlood blood = Single<GameConfig>.Instance.GetBlood((byte)type, ucIndex, ucLevel);
        if (blood == null)
        {
            return false;
        }
        // 终点已满级
        if (blood.IsLastPoint == 1 && ucLevel >= blood.MaxLevel)
        {
            return false;
        }
        ushort usOwned;
        // When the material is absent from m_ItemMap, TryGetValue leaves usOwned at 0, so any
        // nonzero MaterialsNum fails the check.
        Single<CAccountData>.Instance.m_ItemMap.TryGetValue(blood.MaterialsID, out usOwned);
        return usOwned >= blood.MaterialsNum;
    }

    public bool IsMeetAll()
    {
        // True if any of the three lines can level up; evaluation stops at the first that can.
        return IsMeet(eBloodType.titan) || IsMeet(eBloodType.demon) || IsMeet(eBloodType.gods);
    }
}
