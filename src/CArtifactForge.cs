/*
 * Holds forge-level table data with no behavior. Both dictionaries start empty, so they can be
 * filled without null checks.
 */
using System.Collections.Generic;

public class CArtifactForge
{
    public ushort usId;
    public byte btLv;
    public float fLoseLuck;
    public float fMaxLuck;
    public float fDisRate;
    public uint uiResetCost;
    public ushort usResetId;
    public ushort usNextId;
    public ushort usPreviewId;
    public float fReturnRate;
    public Dictionary<eAttribute, float> AttDic = new Dictionary<eAttribute, float>();
    public Dictionary<ushort, ushort> NeedItem = new Dictionary<ushort, ushort>();
}
