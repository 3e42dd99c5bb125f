/// <summary>
/// 装备功能开放表（EquipUnlock.txt）的一行：装备界面的一个功能页（强化、突破、进阶、宝石、洗练）及其开放等级。
/// </summary>
public class CEquipUnlock
{
    /// <summary>
    /// Read as a byte and cast, so values outside eEquipFunc are kept as they are.
    /// </summary>
    public eEquipFunc UnlockFuncType;
    public byte HeroLevel;              //开放所需的角色等级
    public string Desc;                 //功能名
}
