/// <summary>
/// Sorts activities by ID (0) or by a sort value (1).
/// </summary>
public enum eActivitySort
{
    eID = 0,
    eSort,
}
