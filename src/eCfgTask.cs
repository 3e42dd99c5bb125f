//---------------------------Config enum---------------------------//
public enum eCfgTask
{
	/// <summary>
	/// Values are implicit and sequential, from TaskID at 0 to Sort at 17.
	/// </summary>
	TaskID,
	NextTaskID,
	TaskType,
	Name,
	Context,
	Gold,
	Gem,
	Exp,
	Item,
	CompleteType,
	Param1,
	Param2,
	OpenUI,
	active,
	ActiveLevel,
	RandomType,
	TaskIconName,
	Sort
}
