/// <summary>
/// 账号的一条血统进度：血统类型、当前点位和该点位的等级，存在 CAccountData.m_BloodDic（键为血统类型）。
/// </summary>
public class CBloodData
{
    public byte ucType;
    public byte ucIndex;
    public byte ucLevel;
}
