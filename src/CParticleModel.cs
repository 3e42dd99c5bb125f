/*
 * Loads a particle model of load type P by id through the shared loader, at the origin.
 */
using UnityEngine;

/// <summary>
/// 特效模型
/// </summary>
public class CParticleModel : CModel
{
	public CParticleModel(ushort modelID, AsynGameObject.LoadDoneCallBack loadcb)
		:base(modelID,loadcb,eLoadType.P)
	{
		LoadCollectiveModel();
	}
}
