/// <summary>
/// 魔法阵容器: 编号, 已开启次数, 五条随机属性
/// </summary>
public class CMagicContainer
{
    public byte ucContainerID;
    public byte ucOpenCount;
    public CAttrPair[] RandAttrArray;
}
