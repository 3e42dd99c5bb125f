/// <summary>
/// Without public, this enum is internal to its assembly; eLock is 2 despite the blank line above
/// it.
/// </summary>
enum eEquipState
{
	eNone,  // 不启动 
	eFitting,  // 正穿着的

	eLock,  // 所选择的 
}
