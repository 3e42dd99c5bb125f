/*
 * Describes one gem: item ID, type, lowest quality, two icon names and an eAttribute-to-value map.
 */
using System.Collections.Generic;

public struct SGemInfo
{
    public ushort itemId;
    public byte type;
    public byte lowestQuality;
    public string strTinyIcons;
    public string IconName;
    public Dictionary<eAttribute, float> AttributesMap;
}
