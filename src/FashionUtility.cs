/*
 * Answers fashion questions from game config and account data: which suits the current hero can
 * use, which skin a suit has at a quality, how many materials and how much money its parts need,
 * and whether a skin is owned or can be activated. GetFashionSkin is the base lookup.
 * GetItemInSkin expands a skin into its non-zero parts, which GetMetiralInfo and GetPrice sum.
 * CanActivity combines those sums with AlreadyHave.
 */
using System;
using System.Collections.Generic;

public class FashionUtility
{
    public static FashionUtility Instance { get { return Single<FashionUtility>.Instance; } }
    public CItem usDefaultWeapon;
    /// <summary>
    /// Keys 6 and below are skipped. A suit is kept when its btEnableHero is 0 or matches the
    /// current hero's type. If the hero info is missing, the method returns what it has collected
    /// so far at the first suit not skipped.
    /// </summary>
    public Dictionary<ushort, CFashionSuit> GetAllSuit()
    {
        Dictionary<ushort, CFashionSuit> AllSuit = new Dictionary<ushort, CFashionSuit>();
        foreach (KeyValuePair<ushort, CFashionSuit> Pair in Single<GameConfig>.Instance.m_FashionSuitDic)
        {
            if (Pair.Key <= 6)
            {
                continue;
            }
            if (AllSuit.ContainsKey(Pair.Key))
            {
                continue;
            }
            CHeroInfo CurHeroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
            if (CurHeroInfo == null)
            {
                return AllSuit;
            }
            if (Pair.Value.btEnableHero != CurHeroInfo.btHeroType && Pair.Value.btEnableHero != 0)
            {
                continue;
            }
            AllSuit.Add(Pair.Key, Pair.Value);
        }
        return AllSuit;
    }

    /// <summary>
    /// 获取集齐配件需要的材料信息
    /// </summary>
    /// <param name="SuitID">套装ID</param>
    /// <param name="Quality">品级</param>
    /// <param name="NeedMetiralID">需求材料 ID</param>
    /// <param name="NeedMetiralNum">需求材料 个数</param>
    /// <returns>拥有的材料数</returns>
    public UInt16 GetMetiralInfo(UInt16 SuitID, byte Quality, ref UInt16 NeedMetiralID, ref UInt16 NeedMetiralNum)
    {
        // Both outputs are reset. The needed count then sums over all parts, while the ID is
        // overwritten by each part and ends as the last one's. For example, weapon and cloth each
        // needing 5 give NeedMetiralNum 10, and the owned count of the last part's item is
        // returned. With no parts, item ID 0 is looked up.
        NeedMetiralNum = 0;
        NeedMetiralID = 0;
        Dictionary<ushort, CFashion> Suit =  this.GetItemInSkin(SuitID, Quality);
        foreach (KeyValuePair<ushort, CFashion> Pair in Suit)
        {
            NeedMetiralNum += Pair.Value.usNeedItemNum;
            NeedMetiralID = Pair.Value.usNeedItemID;
        }
        return Single<CAccountData>.Instance.GetItemCount(NeedMetiralID);
    }
    /// <summary>
    /// Sums uiPrice over the skin's parts; an unknown suit or quality yields 0.
    /// </summary>
    public UInt32 GetPrice(UInt16 SuitID, byte Quality)
    {
        UInt32 Price = 0;
        Dictionary<ushort, CFashion> Suit = this.GetItemInSkin(SuitID, Quality);
        foreach (KeyValuePair<ushort, CFashion> Pair in Suit)
        {
            Price += Pair.Value.uiPrice;
        }
        return Price;
    }

    /// <summary>
    /// True only when the skin is not owned, the owned materials cover the need, and the need is
    /// non-zero. A skin with no parts or no material cost is therefore never activatable.
    /// BaseSuitEffect always returns true here.
    /// </summary>
    public bool CanActivity(UInt16 suitId, byte quality)
    {
        if (!this.AlreadyHave(suitId, quality))
        {
            UInt16 needMetiralId = 0;
            UInt16 needMetiralNum = 0;
            UInt16 num = this.GetMetiralInfo(suitId, quality, ref needMetiralId, ref needMetiralNum);
            return num >= needMetiralNum && this.BaseSuitEffect(suitId, quality) && needMetiralNum != 0;
        }
        return false;
    }

    /// <summary>
    /// Adds the weapon, cloth and wing parts whose IDs are non-zero, keyed by part ID;
    /// Dictionary.Add throws if two parts share an ID. An unknown suit or quality gives an empty
    /// map.
    /// </summary>
    public Dictionary<ushort, CFashion> GetItemInSkin(UInt16 SuitID, byte btQuality)
    {
        Dictionary<ushort, CFashion> Suit = new Dictionary<ushort, CFashion>();
        CFashionSkin skin = this.GetFashionSkin(SuitID, btQuality);
        if (skin == null)
        {
            return Suit;
        }
        if (skin.usWeaponId != 0)
        {
            CFashion Weapon = Single<GameConfig>.Instance.GetFashionInfo(skin.usWeaponId);
            Suit.Add(skin.usWeaponId, Weapon);
        }
        if (skin.usClothId != 0)
        {
            CFashion Body = Single<GameConfig>.Instance.GetFashionInfo(skin.usClothId);
            Suit.Add(skin.usClothId, Body);
        }
        if (skin.usWingId != 0)
        {
            CFashion wing = Single<GameConfig>.Instance.GetFashionInfo(skin.usWingId);
            Suit.Add(skin.usWingId, wing);
        }
        return Suit;
    }

    /// <summary>
    /// Returns null when the suit is not in the config or has no skin for that quality.
    /// </summary>
    public CFashionSkin GetFashionSkin(UInt16 SuitID, byte btQuality)
    {
        CFashionSuit Suit = Single<GameConfig>.Instance.GetFashionSuitInfo(SuitID);
        if (Suit == null)
        {
            return null;
        }
        if (!Suit.fashionSkinDic.ContainsKey(btQuality))
        {
            return null;
        }
        return Suit.fashionSkinDic[btQuality];
    }
    public bool BaseSuitEffect(UInt16 SuitId, byte btQuality)
    {
        return true;
    }

    /// <summary>
    /// True as soon as any quality of any suit from GetAllSuit can be activated; false when none
    /// can.
    /// </summary>
    public bool CanActivity()
    {
        foreach (KeyValuePair<UInt16, CFashionSuit> suitPair in this.GetAllSuit())
        {
            foreach (KeyValuePair<byte, CFashionSkin> skinPair in suitPair.Value.fashionSkinDic)
            {
                if (CanActivity(suitPair.Key, skinPair.Key))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool AlreadyHave(UInt16 SuitID, byte btQuality)
    {
        CFashionSkin Skin = GetFashionSkin(SuitID, btQuality);
        if (Skin == null)
        {
            return false;
        }
        // Owning the weapon and cloth parts the skin has counts as owning the skin; the wing is not checked.
        if ((Skin.usWeaponId == 0 || Single<CAccountData>.Instance.m_FashionDataMap.ContainsKey(Skin.usWeaponId))
            && (Skin.usClothId == 0 || Single<CAccountData>.Instance.m_FashionDataMap.ContainsKey(Skin.usClothId)))
        {
            return true;
        }
        return false;
    }
}
