/// <summary>
/// Implicit values: eCS_Close is 0, eCS_CanOpen is 1, eCS_Opened is 2.
/// </summary>
public enum eChestStatus
{
    eCS_Close,
    eCS_CanOpen,
    eCS_Opened,
}
