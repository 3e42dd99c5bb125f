/// <summary>
/// Five fields from 0: ID, Text, UI, Explain and CS.
/// </summary>
public enum eCfgHint
{
    ID = 0,
    Text,
    UI,
    Explain,
    CS,
}
