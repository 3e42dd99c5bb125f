/// <summary>
/// 宠物属性表的键：宠物ID与品质。
/// </summary>
public struct SPetAttributeKey
{
    public ushort usPetID;
    public byte btQuality;

    /// <summary>
    /// Default struct equality compares both fields, so (3, 2) matches any other (3, 2).
    /// </summary>
    public SPetAttributeKey(ushort petID, byte quality)
    {
        usPetID = petID;
        btQuality = quality;
    }
}
