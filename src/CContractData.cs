/// <summary>
/// 账号拥有的一张契约卡（变身卡）：唯一序号、卡ID、状态、等级、经验、激活时间和冷却结束时间，
/// 存在 CAccountData.m_ContractMap（键为 uLIndex）。
/// </summary>
public class CContractData
{
    public ulong uLIndex;
    public ushort usCardID;
    public byte ucState;                //eContractState，装备并锁定为 6
    public byte ucLevel;
    public uint uiExp;
    public uint uiActiveTime;
    /// <summary>
    /// Compare this value with server time, not local time, to tell whether the cooldown has ended.
    /// </summary>
    public uint uiCD;                   //冷却结束的服务器时间
}
