/// <summary>
/// 商城宝箱 (神秘, 魔界, 魂匣) 的免费开启: 剩余免费次数, 总次数, 下次免费的时间 (realtimeSinceStartup).
/// 由 CAccountData.Deserialize 读入.
/// </summary>
public class CGift
{
    public byte ucCounts;
    public byte ucTotal;
    public float fTimeup;
}
