/// <summary>
/// 服务器列表中的一个区服, 由 LoginWindow 按 ServerElement 的列读入.
/// </summary>
public class CAreaServer
{
    /// <summary>
    /// 区服状态 (列表中的 State 列); 0 为正常, 不显示状态图标
    /// </summary>
    public enum eAreaState
    {
        CLOSE = 1,      // 关闭
        FULL,           // 爆满
        NEW,            // 新服
        MAINTAIN,       // 维护
        AUDIT,          // 审核服, 只对内部版本号相同的渠道显示
    }

    /// <summary>
    /// 在列表中的序号, 也是 PlayerPrefs AreaPlayer 中的位
    /// </summary>
    public byte index;
    public string name;
    public string ip;
    public int port;
    public eAreaState areaState;
    public uint verson;
    /// <summary>
    /// 非 0 为推荐区服
    /// </summary>
    public byte recommend;
}
