/// <summary>
/// 关卡/怪物的元素类型, 由配置表的数字直接转换; 代码中没有按名字用到的成员.
/// </summary>
public enum ElementType
{
}
