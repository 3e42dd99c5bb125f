/// <summary>
/// Holds a single event, eAE_BeHurt, which starts at 1 rather than 0.
/// </summary>
public enum eAIEvent
{
    eAE_BeHurt = 1,
}
