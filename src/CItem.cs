/*
 * Holds one item row as public fields with no behaviour of its own; other code reads them after
 * loading. The two map fields pair an item ID with a count. Read each field's width from its type
 * rather than its prefix, since several us fields are uint.
 */
using System.Collections.Generic;

/// <summary>
/// 物品表（Item.txt）的一行，GameConfig.LoadItemInfo 按 eCfgItem 的列填入，以物品ID为键存在 m_CItemDic。
/// </summary>
public class CItem
{
    public ushort uiID;                 //物品ID
    public string PictureName;          //图片ID
    public byte btType;                 //物品类别（eEquip）
    public string sName;                //名字
    public byte btQuality;              //品质
    /// <summary>
    /// 品质档：每十级品质为一档，(btQuality - 1) / 10 + 1。
    /// </summary>
    public byte btTmpQuality;
    public byte btHoleNum;              //孔数
    public byte btLevel;                //物品等级
    public string sIntroduction;        //简介
    public uint usSellGold;             //出售价格
    public ushort usEnableHeroID;       //兼容英雄ID
    public ushort usRWeapon;            //右手模型ID
    public ushort usLWeapon;            //左手模型ID
    public Dictionary<ushort, ushort> GetItemMap;           //获取的物品ID=数量
    public uint uiReduceHours;          //缩短时间(单位小时)
    public uint usGetActivityValue;     //活跃值
    public ushort usSkillId;            //包含技能
    public ushort usGetGold;            //获取的金币数
    public uint usGetGem;               //获取的钻石数
    public Dictionary<ushort, ushort> ComposeMaterialMap;   //合成所需材料ID=数量
    /// <summary>
    /// 可合成的物品ID，表中为 NULL 时为 null。
    /// </summary>
    public List<ushort> sComposeResult;
    public uint usComposeGold;          //合成所需金币
    public uint usComposeGem;           //合成所需钻石
    public byte btComposeLevel;         //合成所需英雄等级
    public byte btFuncType;             //功能类型
    public byte btSaveType;             //存储类别
}
