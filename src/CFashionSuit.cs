/*
 * Collects the fashion table's rows for one suit into one CFashionSkin per quality. Each skin is
 * created on the first row of its quality, and later rows fill in its weapon, armor or wing.
 */
using System.Collections.Generic;

/// <summary>
/// 一个时装套装：各品级（颜色类型）的外观 CFashionSkin。GameConfig.InsertFashionSuit 把时装表的每一行交给 SetFashionSuit。
/// </summary>
public class CFashionSuit
{
    public ushort usSuitID;
    public string sPicName;             //套装图标
    public byte btEnableHero;           //可用的英雄类型，0 为全部
    public Dictionary<byte, CFashionSkin> fashionSkinDic = new Dictionary<byte, CFashionSkin>();

    /// <summary>
    /// 把一件时装放进其品级的外观：fashionType 为 eFashion（武器、衣服、翅膀），
    /// fashionStr 为模型ID，武器为“右手|左手”。
    /// </summary>
    public void SetFashionSuit(byte index, string fashionStr, byte fashionType, string picName, byte enableHero, ushort textureID, ushort itemId, ushort suitID, byte style)
    {
        // These suit-wide fields are overwritten by every row, so the last row processed wins.
        usSuitID = suitID;
        sPicName = picName;
        btEnableHero = enableHero;
        CFashionSkin skin;
        if (!fashionSkinDic.TryGetValue(index, out skin))
        {
            skin = new CFashionSkin();
            skin.usSuitID = suitID;
            skin.btSkinId = index;
            fashionSkinDic.Add(index, skin);
        }
        // Style is overwritten the same way for each skin.
        skin.btStyle = style;
        // Any other fashion type sets only the style.
        switch ((eFashion)fashionType)
        {
            case eFashion.eFashionWeapon:
                {
                    skin.usWeaponId = itemId;
                    skin.usTextrueWeaponID = textureID;
                    // For example, 101|102 gives right 101 and left 102, while 101 alone gives
                    // left 0; ushort.Parse throws on non-numeric text.
                    string[] array = fashionStr.Split('|');
                    skin.usFashionRWeapon = ushort.Parse(array[0]);
                    skin.usFashionLWeapon = (ushort)(array.Length > 1 ? ushort.Parse(array[1]) : 0);
                }
                break;
            case eFashion.eFashionArmor:
                {
                    skin.usClothId = itemId;
                    skin.usTextrueArmorID = textureID;
                    skin.usFashionArmorID = ushort.Parse(fashionStr);
                }
                break;
            case eFashion.eFashionWing:
                {
                    // Wings take no model ID from fashionStr; LoadAllModel looks up the wing model
                    // separately.
                    skin.usWingId = itemId;
                    skin.usTextrueWingID = textureID;
                }
                break;
        }
    }
}
