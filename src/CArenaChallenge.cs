using System.Collections.Generic;

/// <summary>
/// 竞技场挑战设置（ArenaChallenge.txt），由 CArenaChallengeConfig 填入 GameConfig.arenaChallenge。
/// </summary>
public class CArenaChallenge
{
    public byte LevelLock;              //开放等级
    /// <summary>
    /// 依次为第 1、2、3… 次清除冷却花的钻石。
    /// </summary>
    public List<ushort> ClearCDList = new List<ushort>();

    /// <summary>
    /// 已挑战 count 次时清除冷却的钻石数；超过表中次数按最后一项。
    /// </summary>
    public ushort GetClearCD(byte count)
    {
        return ClearCDList[System.Math.Min(count, ClearCDList.Count - 1)];
    }
}
