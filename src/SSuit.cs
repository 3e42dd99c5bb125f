/*
 * Maps byte keys to hero name strings for one suit ID.
 */
using System.Collections.Generic;

public struct SSuit
{
    public ushort suitID;
    public Dictionary<byte, string> suitHeroName;
}
