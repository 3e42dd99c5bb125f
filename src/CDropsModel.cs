/*
 * Loads a drop model of load type D by id through the shared loader, at the origin with unit
 * scale.
 */
using UnityEngine;

/// <summary>
/// 掉落物模型
/// </summary>
public class CDropsModel : CModel
{
    public CDropsModel(ushort modelID, AsynGameObject.LoadDoneCallBack loadcb)
        : base(modelID, loadcb, eLoadType.D, Vector3.zero, Quaternion.identity, Vector3.one)
    {
        LoadCollectiveModel();
    }
}
