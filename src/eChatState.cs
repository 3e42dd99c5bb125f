/// <summary>
/// Three states valued implicitly: eCS_Offline 0, eCS_Online 1, eCS_InEctype 2.
/// </summary>
public enum eChatState
{
    eCS_Offline,
    eCS_Online,
    eCS_InEctype,
}
