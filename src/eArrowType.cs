/// <summary>
/// Four arrow directions: up 0, down 1, left 2 and right 3.
/// </summary>
public enum eArrowType
{
    eAT_UP = 0,
    eAT_Down,
    eAT_Left,
    eAT_Right
}
