/// <summary>
/// Pairs a sound ID with a byte effect index.
/// </summary>
public struct SHurtSoundInfo
{
    public ushort usSoundID;
    public byte   btEffectIndex;
}
