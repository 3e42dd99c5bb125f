/// <summary>
/// 装备红点: 身上穿的装备有可以强化的(金币和材料都够)
/// </summary>
public class EquipRed
{
    public bool IsMeet()
    {
        // Checks each part from 0 up to eEquipBackTab.Max and stops at the first part that has an
        // equip which can be strengthened.
        for (int i = 0; i < (int)eEquipBackTab.Max; i++)
        {
            if (IsMeetByPart(i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 某一部位(eEquipBackTab: 武器, 饰品, 防具)
    /// </summary>
    public bool IsMeetByPart(int part)
    {
        CAccountData account = Single<CAccountData>.Instance;
        for (int i = 0; i < account.m_EquipKeyArray.Length; i++)
        {
            CEquipData data;
            // Empty slots, with key 0, and keys missing from m_EquipMap are skipped.
            if (account.m_EquipKeyArray[i] == 0 || !account.m_EquipMap.TryGetValue(account.m_EquipKeyArray[i], out data))
            {
                continue;
            }
            if (Single<EquipFunc>.Instance.GetPartType(data) != part)
            {
                continue;
            }
            // Passes false to MeetEquipData and returns on the first equip in this part that meets
            // it.
            if (Single<EquipFunc>.Instance.MeetEquipData(data, false))
            {
                return true;
            }
        }
        return false;
    }
}
