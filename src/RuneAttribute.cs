/*
 * Holds one rune item's ID together with its name and attribute text.
 */
using System;

public struct RuneAttribute
{
    public ushort ItemID;
    public string Name;
    public string Attribute;
}
