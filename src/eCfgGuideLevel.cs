/// <summary>
/// Holds only one field, GuideLevel, at index 0.
/// </summary>
public enum eCfgGuideLevel
{
    GuideLevel = 0,				//步骤ID
}
