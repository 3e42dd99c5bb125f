/// <summary>
/// Implicit values, from btID at 0 to strDes at 5.
/// </summary>
public enum ePlotChapter
{
	btID,
	strName,
	btTaskNum,
	usLastTaskID,
	usItemID,
	strDes
}
