using System;

/// <summary>
/// 公会战配置 (GuildWar.txt, 列见 eGuildWar): 由 CGuildWarConfig 读入 GameConfig.m_GuildWar.
/// WarOpen/WarEnd 是每天开放的起止小时, 其余时间都是秒.
/// </summary>
public class CGuildWar
{
    public uint WarOpen;
    public uint WarEnd;
    /// <summary>
    /// 每日宣战 (匹配) 次数
    /// </summary>
    public uint DeclareWarNumber;
    /// <summary>
    /// 两次宣战之间的冷却
    /// </summary>
    public uint DeclareWarCD;
    /// <summary>
    /// 备战时间
    /// </summary>
    public uint ConfirmTime;
    /// <summary>
    /// 宣战后公会战持续的时间
    /// </summary>
    public uint WarDuration;
    /// <summary>
    /// 寻找对手的冷却
    /// </summary>
    public float SearchCD;

    /// <summary>
    /// 当前时间在每天的开放时段内
    /// </summary>
    public bool IsWarOpen()
    {
        int hour = GameGlobal.Now.Hour;
        return hour >= WarOpen && hour < WarEnd;
    }

    /// <summary>
    /// 可以进攻: 开放时段内且进攻冷却已过
    /// </summary>
    public bool IsCanBattle()
    {
        return IsWarOpen() && !Single<CAccountData>.Instance.IsAtkFurnaceCD();
    }

    /// <summary>
    /// 可以夺回 (防守): 开放时段内且防守冷却已过
    /// </summary>
    public bool IsCanGuardian()
    {
        return IsWarOpen() && !Single<CAccountData>.Instance.IsDefFurnaceCD();
    }
}
