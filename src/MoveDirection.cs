/// <summary>
/// Two movement directions: Forward is 0 and Up is 1.
/// </summary>
public enum MoveDirection
{
    Forward = 0,
    Up = 1,
};
