//---------------------------Config enum---------------------------//
public enum eCfgVIP
{
	/// <summary>
	/// Implicit values, with VIPLevel at 0 and VIPFunction at 4.
	/// </summary>
	VIPLevel,
	VIPItem,
	PayMin,
	PayMax,
	VIPFunction,
}
