/*
 * Player model data. Create turns it into a queued BundleManager model with this object as the
 * parent, so the callback receives this object with m_Obj set to the built root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 玩家数据
public class CRoleDataBundle : CBundleBase
{
    public uint uiId;
    public ushort usBodyId;
    public ushort usTexBodyId;
    public ushort usLWeaponId;
    public ushort usRWeaponId;
    public ushort usTexWeaponId;
    public ushort usGodId;
    public List<ushort> usPetId = new List<ushort>();
    public ushort usWingId;
    public ushort usMagicId;
    public ushort usContractCardId;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    public void Create(System.Action<GameObject, CBundleBase> func)
    {
        BundleManager.PartObject partObject = new BundleManager.PartObject(this);
        // A nonzero contract card id picks the H main body and skips all parts; body 5 with no
        // card gives main C5.
        if (usContractCardId != 0)
            partObject.AddMain("H" + usBodyId);
        else
            partObject.AddMain("C" + usBodyId);
        if (usContractCardId == 0)
        {
            // Each nonzero id adds one part in this order, which is also the load order; equal
            // weapon ids reuse the bundle the first one loaded, if that load succeeded.
            if (usLWeaponId != 0)
                partObject.AddPart("W" + usLWeaponId, BundleManager.LeftRoot);
            if (usRWeaponId != 0)
                partObject.AddPart("W" + usRWeaponId, BundleManager.RightRoot);
            if (usWingId != 0)
                partObject.AddPart("W" + usWingId, BundleManager.WingRoot);
            if (usGodId != 0)
                partObject.AddPart("W" + usGodId, BundleManager.GodRoot);
            if (usMagicId != 0)
                partObject.AddPart("P" + usMagicId, null);
        }
        Single<BundleManager>.Instance.CreateObject(partObject, func);
    }
}
