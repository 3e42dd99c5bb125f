/*
 * Holds a wave's ID and the monsters that belong to it.
 */
using System.Collections.Generic;

/// <summary>
/// 场景区域里的一波怪
/// </summary>
public class CWave
{
    public ushort usWaveID;
    public List<CMonster> MonsterList = new List<CMonster>();
}
