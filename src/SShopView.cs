/*
 * A shop page with type and level lock, mapping Vector2 keys to ushort arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public struct SShopView 
{
    public byte btType;
    public byte btLevellock;
    public Dictionary<Vector2, ushort[]> itemDic;
}
