/// <summary>
/// 一个矿点的挖矿状态：类型、挖矿的宠物和开始、结束时间（服务器时间，秒），存在 CAccountData.m_MinesMap（键为矿点）。
/// </summary>
public class CPetMines
{
    public byte ucType;
    public ushort usPetID;
    /// <summary>
    /// End minus start gives the mining length, e.g. 1000 to 4600 is 3600 seconds.
    /// </summary>
    public uint uiMiningStartTime;
    public uint uiMiningEndTime;
}
