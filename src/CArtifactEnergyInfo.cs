/// <summary>
/// Energy regen row: usEnergy is gained per usTime cycle.
/// </summary>
public class CArtifactEnergyInfo
{
    public byte btLevel;
    public ushort usTime;
    public ushort usEnergy;
    public ushort usEnergyReward;
}
