/// <summary>
/// enum LimitActivity 与 LimitActivity.txt内容一致，如果txt中删除了type，这里不用更改。
/// </summary>
public enum LimitActivity
{
	/// <summary>
	/// Values must match the type column of LimitActivity.txt; Not = 0 is the default for an unset
	/// field.
	/// </summary>
	Not = 0,
	Demon = 1,//恶魔猎手

	/// <summary>
	/// Counts the entries before it, so any new activity goes above this line or loops sized by it
	/// miss it.
	/// </summary>
	LimitActivityMax
};
