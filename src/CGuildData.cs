using System.Collections.Generic;

/// <summary>
/// 等级数据
/// </summary>
public class CGuildData
{
    /// <summary>
    /// 公会等级
    /// </summary>
    public byte m_btGuildLevel;

    /// <summary>
    /// 公会升级需要公会经验
    /// </summary>
    public uint m_uiNeedGuildExp;

    /// <summary>
    /// 探险等级解锁
    /// </summary>
    public List<ushort> m_exploreList;

    /// <summary>
    /// 剿匪解锁
    /// </summary>
    public List<ushort> m_suppressUnlockList;

    /// <summary>
    /// 中坚力量数量上限
    /// </summary>
    public ushort m_usOfficerNum;

    /// <summary>
    /// 公会最大成员数量
    /// </summary>
    public ushort m_usNeedMembers;

    /// <summary>
    /// 精通度要求等级
    /// </summary>
    public byte m_btMetallurgyLevel;

    /// <summary>
    /// 升级军团精通要求
    /// </summary>
    public uint m_uiNeedMetallurgyExp;

    /// <summary>
    /// 技能开启
    /// </summary>
    public Dictionary<byte, byte> m_skillDic = new Dictionary<byte, byte>();
}
