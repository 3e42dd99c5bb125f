using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 明日礼包 (TomorrowGift 表一行, 列见 eCfgTomorrowGift): 由 GameConfig.LoadTomorrowGiftInfo 读入.
/// </summary>
public class CTomorrowGift
{
    public byte btTaskID;
    public byte btOpenDay;
    /// <summary>
    /// 登录后多少秒可领
    /// </summary>
    public uint uiRemainTime;
    public ushort usItemID;
    public ushort usItemCount;
    public ushort usModelID;
    /// <summary>
    /// 时装预览: 职业=时装
    /// </summary>
    public Dictionary<byte, STomorrowFashion> FashionDic = new Dictionary<byte, STomorrowFashion>();
    public byte btRemainDay;
    public string strDes;
    public Vector3 Pos;
}
