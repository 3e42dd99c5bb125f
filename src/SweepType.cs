/// <summary>
/// Diamonds is 0 and Ticket is 1; none comes last at 2, not at 0.
/// </summary>
public enum SweepType
{
    Diamonds = 0,
    Ticket,
    none
}
