/// <summary>
/// Four fields from 0: level, energy growth speed and amount, and a fixed reward.
/// </summary>
public enum eCfgArtifactEnergy
{
    Level = 0,
    EnergyGrowthSpeed,
    EnergyGrowthNum,
    FixedEnergyReward,
}
