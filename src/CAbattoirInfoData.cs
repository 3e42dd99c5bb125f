/*
 * Holds configuration values in public fields only: byte times, dates and counts, uint and ushort
 * point and matching values, and a level lock.
 */
using UnityEngine;

public class CAbattoirInfoData
{
    public byte StartTime;

    public byte EndTime;

    public byte Count;

    public byte RewardDate;

    public byte RewardTime;

    public byte ResetDate;

    public byte ResetTime;

    public uint VictoryPoints;

    public uint MaxWinningPoints;

    public uint MaxEndWinningPoints;

    public ushort MatchingTime;

    public ushort MatchingSounce;

    public ushort FailurePoints;

    public ushort CompensationPoints;

    public byte LevelLock;
}
