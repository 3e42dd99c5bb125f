/// <summary>
/// 剧情的一个步骤: 类型和持续时间(秒), 时间到了播下一步
/// </summary>
public class CStory : CStoryBase
{
    public eStoryType eType;

    public float fTime;
}
