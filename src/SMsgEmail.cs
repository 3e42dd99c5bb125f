/*
 * Holds one mail as filled in by other code. The two collections start empty, not null, so callers
 * can add to them or enumerate them at once.
 */
using System.Collections.Generic;

/// <summary>
/// 一封邮件: ID、发送时间、标题、内容、附带的货币 &lt;货币类型, 数量&gt; 和道具.
/// </summary>
public class SMsgEmail
{
    public uint uiEmailID;
    public uint uiSendTime;
    public string strTitle;
    public string strContent;
    public Dictionary<byte, uint> CoinDic = new Dictionary<byte, uint>();
    public List<SItemCountInfo> ItemVec = new List<SItemCountInfo>();
}
