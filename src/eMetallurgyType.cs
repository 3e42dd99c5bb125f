/// <summary>
/// Explicit values 0, 1 and 2, from Set to Challenge.
/// </summary>
public enum eMetallurgyType
{
	Set = 0,
	Cancel = 1,
	Challenge = 2
}
