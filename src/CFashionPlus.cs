/// <summary>
/// 时装加成表（FashionPlus.txt）的一行：集齐若干套时装、某品质时的属性加成，
/// GameConfig.LoadFashionPlusInfo 按 eCfgFashionPlus 的列填入，以 sFashionPlusID 为键。
/// </summary>
public class CFashionPlus
{
    public byte btFashionNumber;        //时装数量
    public byte btQuality;              //品质
    /// <summary>
    /// 属性类型与数值按位置成对，每种属性最多一项。
    /// </summary>
    public byte[] btAttributeType = new byte[(int)eAttribute.eAT_Max];
    public ushort[] usAttribute = new ushort[(int)eAttribute.eAT_Max];
    public string sDescribe;
}
