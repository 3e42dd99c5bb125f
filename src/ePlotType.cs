/// <summary>
/// Numbering starts at 1; 0 has no name.
/// </summary>
public enum ePlotType //任务类型列
{
	chat = 1, //聊天
	collect = 2, //采集物品
	kill = 3, //杀怪物
	pass = 4, //过关
}
