/// <summary>
/// 读装备功能开放表（EquipUnlock.txt），按表中顺序填入 GameConfig.m_EquipUnlockList；装备界面以 eEquipFunc 的值为序号取用。
/// </summary>
public class CEquipUnlockConfig
{
    public void LoadCEquipUnlockConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            CEquipUnlock equipUnlock = new CEquipUnlock();
            // The cast does not check that the value is defined in eEquipFunc.
            equipUnlock.UnlockFuncType = (eEquipFunc)csvReader[(int)eEquipUnlock.eUnlockFuncType].asByte();
            equipUnlock.HeroLevel = csvReader[(int)eEquipUnlock.eHeroLevel].asByte();
            equipUnlock.Desc = csvReader[(int)eEquipUnlock.eDesc].asString();
            // Rows are appended in file order; since readers index by eEquipFunc value, the rows
            // must follow the enum's order without gaps.
            Single<GameConfig>.Instance.m_EquipUnlockList.Add(equipUnlock);
        }
    }
}
