/*
 * Equipment models of load type W. They load either as standalone loaders placed at a given
 * transform, or as children attached under a bone path of an existing model.
 */
using UnityEngine;

/// <summary>
/// 装备有关的模型：炫技、普通特效
/// </summary>
public class CEquipModel : CModel
{
    public CEquipModel(ushort modelID, AsynGameObject.LoadDoneCallBack loadcb)
        : base(modelID, loadcb, eLoadType.W, Vector3.zero, Quaternion.identity, Vector3.one)
    {
        LoadMonomerModel();
    }
    public CEquipModel(ushort modelID, AsynGameObject.LoadDoneCallBack loadcb, Vector3 pos, Quaternion qua, Vector3 scale)
        : base(modelID, loadcb, eLoadType.W, pos, qua, scale)
    {
        LoadMonomerModel();
    }
    public CEquipModel(AsynGameObject aysnModel, string childPath, ushort modelID, AsynGameObject.LoadDoneCallBack loadcb)
        : base(modelID, loadcb, eLoadType.W, Vector3.zero, Quaternion.identity, Vector3.one)
    {
        LoadChildModel(aysnModel, childPath);
    }

    /// <summary>
    /// Returns the loader handle set by whichever constructor ran. When none was set, it logs an
    /// error and returns null.
    /// </summary>
    public AsynGameObject Asyn
    {
        get
        {
            if (m_aysnModel == null)
            {
                Debug.LogError("asynGameObject is none");
                return null;
            }
            else
            {
                return m_aysnModel;
            }
        }
    }
}
