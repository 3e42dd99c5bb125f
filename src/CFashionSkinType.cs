/// <summary>
/// 已拥有的一件时装：时装ID和所属套装，存在 CAccountData.m_FashionDataMap（键为时装ID）。
/// </summary>
public class CFashionSkinType
{
    public ushort usFashionID;
    public ushort usSuitID;

    /// <summary>
    /// Stores both IDs exactly as given, with no lookup or check against any fashion config.
    /// </summary>
    public CFashionSkinType(ushort fashionID, ushort suitID, byte quality)
    {
        usFashionID = fashionID;
        usSuitID = suitID;
    }
}
