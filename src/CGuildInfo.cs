using System;
using System.Collections.Generic;

/// <summary>
/// 自己所在公会的信息 (CAccountData.m_selfGuildInfo).
/// </summary>
public class CGuildInfo
{
    /// <summary>
    /// 成员职位, 值越大职位越高
    /// </summary>
    public enum eJobTitle
    {
        eJT_Member,     // 成员
        eJT_Manager,    // 管理
        eJT_Founder,    // 团长
    }

    public uint uiGuildID;
    public string GuildName;
    /// <summary>
    /// 图标在 CGuild.EmblemList 中的序号
    /// </summary>
    public byte ucIcon;
    public byte ucGuildLevel;
    public uint uiGuildExp;
    public string Notice;
    public byte ucJoinLevelMin;
    public byte ucAotuJoin;
    /// <summary>
    /// 已任命的管理人数
    /// </summary>
    public byte ucManageNum;
    /// <summary>
    /// 本公会宣战进攻的公会, 0 表示没有
    /// </summary>
    public uint uiGuildAtkID;
    /// <summary>
    /// 向本公会宣战的公会, 0 表示没有
    /// </summary>
    public uint uiGuildDefID;
    /// <summary>
    /// 最近一次宣战的时间 (服务器秒数)
    /// </summary>
    public uint uiWarTime;
    /// <summary>
    /// 今日已宣战 (匹配) 次数
    /// </summary>
    public uint uiGuildCount;
    public List<uint> MemberList = new List<uint>();
    public string GetEmblemName()
    {
        return Single<GameConfig>.Instance.m_guildData.EmblemList[ucIcon];
    }

    public bool IsDeclareAtk()
    {
        return uiGuildAtkID != 0;
    }

    public bool IsDeclareDef()
    {
        return uiGuildDefID != 0;
    }

    /// <summary>
    /// 公会等级达到公会战的解锁等级
    /// </summary>
    public bool IsGuildWarUnlock()
    {
        return ucGuildLevel >= Single<GameConfig>.Instance.m_guildData.m_GuildWarUnlock;
    }

    /// <summary>
    /// 宣战冷却已过, 可以再次宣战
    /// </summary>
    public bool IsWarCD()
    {
        return GameGlobal.Now >= GameGlobal.ConvertDateTime(uiWarTime).AddSeconds(Single<GameConfig>.Instance.m_GuildWar.DeclareWarCD);
    }

    /// <summary>
    /// 本次公会战结束的时间: 宣战时间加持续时间 (秒)
    /// </summary>
    public DateTime NextWarTime(uint warDuration)
    {
        return GameGlobal.ConvertDateTime(uiWarTime).AddSeconds(warDuration);
    }
}
