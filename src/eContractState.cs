/// <summary>
/// 契约卡的状态（CContractData.ucState）：装备与锁定是两个位，同时装备并锁定为 6。
/// </summary>
public enum eContractState
{
    /// <summary>
    /// HangUp (0) and Recover (1) sit below the two bits used by Equip and Lock.
    /// </summary>
    eContract_HangUp = 0,   //闲置
    eContract_Recover = 1,  //恢复中
    CST_Equip = 2,          //已装备
    CST_Lock = 4,           //已锁定
}
