/*
 * Maps each eAttribute to a float value for one 16-bit ID.
 */
using System.Collections.Generic;

public struct SEquipAttribute
{
    public ushort usID;
    public Dictionary<eAttribute, float> AttributesMap;
}
