using System.Collections.Generic;

/// <summary>
/// 一段剧情: ID 和按顺序播放的步骤
/// </summary>
public class CStoryHead : CStoryBase
{
    public List<CStory> StepList = new List<CStory>();
}
