/// <summary>
/// Five music tags, numbered 0 to 4, each value set explicitly.
/// </summary>
public enum MusicTag
{
    button = 0,
    menu = 1,
    common = 2,
    job = 3,
    birth = 4,
}
