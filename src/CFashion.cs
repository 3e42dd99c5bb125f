/*
 * Plain data for one fashion piece from the fashion table: its name, suit and quality, crafting
 * material, sale price and optional attributes. The same piece also counts toward the combined
 * CFashionSkin of its suit and color.
 */
using System.Collections.Generic;

/// <summary>
/// 时装表（Fashion.txt）的一行：一件时装部件（武器、衣服或翅膀），GameConfig.LoadFashionInfo 按 eCfgFashion 的列填入，
/// 以时装ID为键存在 m_CFashionDic；同一套装同一颜色的部件合成一个 CFashionSkin。
/// </summary>
public class CFashion
{
    public ushort usFashionID;
    public string strName;
    public ushort usSuitId;             //套装ID
    public byte btColorType;            //颜色类型（品级）
    public byte btFashionType;          //部件类型（eFashion）
    public ushort usNeedItemID;         //制作所需材料ID
    public ushort usNeedItemNum;        //制作所需材料数量
    public ushort usComposeMaterial;    //显示用的材料ID
    public string strIntroduction;
    public string strSkinPic;           //皮肤图标
    public byte btCoinType;             //售价的货币类型
    public uint uiPrice;                //售价
    /// <summary>
    /// 时装属性，表中为空时为 null。
    /// </summary>
    public Dictionary<eAttribute, float> attrDic;
}
