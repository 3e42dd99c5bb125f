/*
 * Six fields from 0: item ID, gem type, name, lowest equipment quality, icons and attribute.
 */
using System;

public enum eCfgGemInfo
{
    ItemID = 0,
    GemType,
    Name,
    LowestEquipmentQuality,
    TinyIcons,
    Attribute,
}
