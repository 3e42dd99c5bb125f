/// <summary>
/// PVP 战报(旧版): 结果、对手信息、两个排名数值.
/// </summary>
public class SMsgS2CPVPReports
{
    public byte ucResult;
    public SMsgS2CRobbedInfo RoleTip;
    public uint uiScene;
    public uint uiGetGem;
}
