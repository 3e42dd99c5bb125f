/// <summary>
/// 剧情数据的基类: 剧情头(CStoryHead)和剧情步骤(CStory)
/// </summary>
public class CStoryBase
{
    public ushort usID;
}
