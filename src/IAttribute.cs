/// <summary>
/// 属性的显示文字（AttrUtil 实现，BackFactory.attribute）。
/// </summary>
public interface IAttribute
{
    /// <summary>
    /// Each method takes an attribute and, where given, its float value, and returns display text.
    /// </summary>
    string GetAttrName(eAttribute attr);
    string GetAttrValue(eAttribute attr, float value);
    string GetAttrAll(eAttribute attr, float value);
}
