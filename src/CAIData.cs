using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI数据信息
/// </summary>
public class CAIData
{
	/// <summary>
	/// ai类型
	/// </summary>
	public byte ucType;
	/// <summary>
	/// 关卡ID
	/// </summary>
	public ushort sceneID;
	/// <summary>
	/// 友方AI
	/// </summary>
	public Dictionary<byte, ushort> FriendAIDic;
	/// <summary>
	/// 敌方AI
	/// </summary>
	public Dictionary<byte, ushort> EnemyAIDic;
}
