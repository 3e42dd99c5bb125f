/// <summary>
/// Holds one order's pay id, id, content and platform strings.
/// </summary>
internal class stOrder
{
	public int iPayId;

	public string id = string.Empty;

	public string content = string.Empty;

	public string strPlatform = string.Empty;
}
