/*
 * Declares lookups keyed by gem id (ushort): icon and tiny icon names, display name, and a map
 * from attribute to value.
 */
using System.Collections.Generic;

/// <summary>
/// 宝石的图标、名字和属性（DiamondC 实现，BackFactory.diamond）。
/// </summary>
public interface IDiamond
{
    string GetIconName(ushort GemId);
    string GetNameByID(ushort GemId);
    Dictionary<eAttribute, float> GetGemAttr(ushort GemId);
    string GetTinyIconName(ushort GemId);
}
