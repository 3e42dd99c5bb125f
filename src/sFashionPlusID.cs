/// <summary>
/// 时装加成表的键：时装数量与品质。
/// </summary>
public struct sFashionPlusID
{
    /// <summary>
    /// As a dictionary key, this struct compares by both fields through default ValueType equality.
    /// </summary>
    public byte btFashionNumber;
    public byte btQuality;

    public sFashionPlusID(byte fashionNumber, byte quality)
    {
        btFashionNumber = fashionNumber;
        btQuality = quality;
    }
}
