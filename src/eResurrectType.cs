/// <summary>
/// No is 0, the default.
/// </summary>
public enum eResurrectType
{
	No,//不自动复活
	Auto,//自动复活
}
