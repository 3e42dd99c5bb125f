/// <summary>
/// One notice entry: a byte index with a name and a description.
/// </summary>
public struct SNoticeItem
{
    public byte index;
    public string name;
    public string desc;
}
