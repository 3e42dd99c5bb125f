/// <summary>
/// Two touch kinds: Click is 0 and Press follows as 1.
/// </summary>
public enum eTouchType
{
    Click=0,
    Press,
};
