/// <summary>
/// 对白步骤: 说话角色的模型(0 为玩家), 缩放, 停靠位置, 名字和对白
/// </summary>
public class CActionText : CStory
{
    /// <summary>
    /// 模型停靠在左, 中, 右
    /// </summary>
    public enum ePosTpye
    {
        left,
        mid,
        right,
    }

    public ushort usModelID;

    public float fModleScale;

    public ePosTpye ePos;

    public string Name;

    public string strText;
}
