/// <summary>
/// Pairs an integer attribute index with its floating-point value.
/// </summary>
public struct SAttributeInfo
{
    public int index;
    public float value;
}
