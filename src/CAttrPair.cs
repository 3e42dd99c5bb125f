/// <summary>
/// 一条属性：属性类型（eAttribute）和数值。
/// </summary>
public class CAttrPair
{
    public byte btType;
    public ushort usValue;
}
