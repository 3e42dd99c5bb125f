/*
 * Loads a collection model of load type R by id through the shared loader, at the origin with unit
 * scale.
 */
using UnityEngine;

/// <summary>
/// 采集模型
/// </summary>
public class CLifeModel : CModel
{
    public CLifeModel(ushort modelID, AsynGameObject.LoadDoneCallBack loadcb)
        : base(modelID, loadcb, eLoadType.R, Vector3.zero, Quaternion.identity, Vector3.one)
    {
        LoadCollectiveModel();
    }
}
