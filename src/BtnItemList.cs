/*
 * Backs one button in the strengthen menus and keeps two red dots, its own and the HomeWindow
 * BookButton's, in step with what the player can do. SetInfo stores the type and column index,
 * hooks the click, and runs the matching check with OnClickBtn false, so the check may switch both
 * dots on or off. A click plays a sound, switches CUIManager to the matching window, and runs the
 * same check with OnClickBtn true, which leaves the dots alone. The checks read equipment, items,
 * gold and pets from CAccountData and look up configs in GameConfig. Each item's sComposeResult[0]
 * is taken as the ID of the item it composes into, with 0 meaning none.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtnItemList : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Name;
    /// <summary>
    /// Column index of this button within its row; it picks the branch in every switch below.
    /// </summary>
    private int ID;
    private StrongBtnType eType;
    /// <summary>
    /// Set to true by EquipAdvanced when it is called from a click and some equipped item can
    /// advance.
    /// </summary>
    private bool ISEquipAdvanced;
    private bool ISEquipBoost;
    private PlayerEquipCellItem[] PlayerEquips = new PlayerEquipCellItem[8];
    /// <summary>
    /// Set by the pet checks to the first key met while walking m_PetDataDic, or left at 0 when
    /// there are no pets.
    /// </summary>
    private ushort firstID;
    private bool isStrong;

    public void SetInfo(string iconName,string name,int id,StrongBtnType type)
    {
        ID = id;
        eType = type;
        Icon.spriteName = iconName;
        Name.text = name;
        // The click is attached to the icon's GameObject, not to this component's.
        UIEventListener.Get(Icon.gameObject).onClick = OnClick;
        if (type == StrongBtnType.HeroBtn)
        {
            switch (id)
            {
                case 0:
                    EquipBoost();
                    break;
                case 1:
                    // The skill button's state is mirrored by finding its red dot child by name
                    // and copying whether that child is active.
                    GameObject redpoint = MGUtility.GetObj(HomeWindow.Instance.skillButton, "RedPoint(Clone)");
                    HomeWindow.Instance.ShowRedPoint(redpoint.activeSelf, Icon.gameObject);
                    HomeWindow.Instance.ShowRedPoint(redpoint.activeSelf, HomeWindow.Instance.BookButton);
                    break;
                case 2:
                    EquipAdvanced();
                    break;
                case 3:
                    Gemstone();
                    break;
            }
        }
        // Pet index 0 and fashion index 0 run no check, so their dots stay as they were.
        if (type == StrongBtnType.PetBtn)
        {
            switch (id)
            {
                case 0:
                    break;
                case 1:
                    PetLevelSkill();
                    break;
                case 2:
                    PetLevelAdvanced();
                    break;
                case 3:
                    PetLevelStart();
                    break;
            }
        }
        if (type == StrongBtnType.FashionBtn)
        {
            if (id == 1)
            {
                HomeWindow.Instance.ShowRedPoint(Single<FashionUtility>.Instance.CanActivity(), Icon.gameObject);
            }
        }
    }

    /// <summary>
    /// Plays the button sound first, then sends the stored index to the handler for the stored
    /// type.
    /// </summary>
    public void OnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        switch (eType)
        {
            case StrongBtnType.HeroBtn:
                HeroBtnEvent(ID);
                break;
            case StrongBtnType.FashionBtn:
                FashionBtnEvent(ID);
                break;
            case StrongBtnType.PetBtn:
                PetBtnEvent(ID);
                break;
        }
    }

    public void HeroBtnEvent(int id)
    {
        switch (id)
        {
            case 0:
                // The package state is set first. If RoleWindow.Instance is still null afterwards,
                // the state changes to the role window instead.
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Package;
                if(RoleWindow.Instance == null)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Role;
                }
                EquipBoost(true);
                break;
            case 1:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_SkillUp;
                if (HomeWindow.Instance != null)
                {
                    GameObject redpoint = MGUtility.GetObj(HomeWindow.Instance.skillButton, "RedPoint(Clone)");
                    HomeWindow.Instance.ShowRedPoint(redpoint.activeSelf, Icon.gameObject);
                    // On this path the BookButton dot is forced on, while this icon mirrors the
                    // skill button's dot.
                    HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.BookButton);
                }
               break;
            case 2:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Package;
                if (RoleWindow.Instance == null)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Role;
                }
                EquipAdvanced(true);
                break;
            case 3:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Package;
                if (RoleWindow.Instance == null)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Role;
                }
                Gemstone(true);
                break;
        }
    }
    public void FashionBtnEvent(int id)
    {
        switch (id)
        {
            case 0:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Storehouse;
                break;
            case 1:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Fashion;
                // FashionWindow.Instance must exist right after the state change, or this call
                // throws.
                FashionWindow.Instance.ShowCanActivity();
                break;
        }
    }
    public void PetBtnEvent(int id)
    {
        switch (id)
        {
            case 0:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Storehouse;
                break;
            case 1:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Pet;
                PetLevelSkill(true);
                break;
            case 2:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Pet;
                PetLevelAdvanced(true);
                break;
            case 3:
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Pet;
                PetLevelStart(true);
                break;
        }
    }


    /// <summary>
    /// Looks for the first equipped item whose very next compose step raises its quality. The
    /// quality it reaches must be higher, its btComposeLevel must not exceed the player level, and
    /// every material the higher-quality item needs must be held in full. A match turns the dots on
    /// and returns; finding none turns them off.
    /// </summary>
    public void EquipAdvanced(bool OnClickBtn = false)
    {
        bool CanAdvanced = false;
        for (int i = 0; i < Single<CAccountData>.Instance.m_EquipArray.Length; i++)
        {
            CEquipData equip = Single<CAccountData>.Instance.m_EquipArray[i];
            if (equip == null)
            {
                Debug.LogError(" OnLoadPlayerEquipInfo Error  EquipInfo not find ID: " + i);
                continue;
            }
            // An equip ID of 0 marks an empty slot.
            if (equip.usEquipID == 0)
            {
                continue;
            }
            CItem initItem = Single<GameConfig>.Instance.GetItemInfo(equip.usEquipID);
            if (initItem == null)
            {
                Debug.LogError(" OnLoadPlayerEquipInfo Error  EquipInfo not find ID: " + equip.usEquipID);
                continue;
            }
            // GetNextLevelEquip hands back the item itself when no next item exists, so such an
            // item then fails the equal-quality test below and is skipped.
            CItem nextLevel = GetNextLevelEquip(initItem);
            if (nextLevel == null)
            {
                continue;
            }
            // Only items whose next step changes quality count here; same-quality steps belong to
            // EquipBoost.
            if (initItem.btQuality == nextLevel.btQuality)
            {
                continue;
            }
            CItem nextQuality = GetNextQualityEquip(initItem);
            if (nextQuality == null)
            {
                if (initItem.sComposeResult[0] != 0)
                    Debug.LogError("nextLevel Item Data Error,ID " + initItem.sComposeResult[0]);
                continue;
            }
            if (initItem.btQuality >= nextQuality.btQuality)
            {
                continue;
            }
            if (initItem.btComposeLevel > Single<CAccountData>.Instance.m_ucLevel)
            {
                continue;
            }
            // The item can advance when every material is held in the needed count.
            CanAdvanced = true;
            // Materials with no item config do not block. Any material that is missing from
            // m_ItemMap or held in too small a count clears the flag, and later materials cannot
            // set it again. For example, needing 5 of a material while holding 4 blocks the
            // advance.
            foreach (KeyValuePair<ushort, ushort> pair in nextQuality.ComposeMaterialMap)
            {
                CItem ret = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
                if (ret == null)
                {
                    Debug.LogError("Advance Item Compose Material Error ID:" + pair.Key);
                    continue;
                }
                if (!Single<CAccountData>.Instance.m_ItemMap.ContainsKey(pair.Key) || Single<CAccountData>.Instance.m_ItemMap[pair.Key] < pair.Value)
                {
                    CanAdvanced = false;
                }
            }
            if (CanAdvanced)
            {
                if (OnClickBtn)
                {                       
                    ISEquipAdvanced = true;
                }
                else
                {
                    // The dot is switched on here, and the return skips the clear after the
                    // loop.
                    HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.BookButton);
                    HomeWindow.Instance.ShowRedPoint(true, Icon.gameObject);
                }
                return;
            }

        }
        // When no item qualifies, the dots are cleared unless the call came from a click.
        if (OnClickBtn)
        {
           
        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.BookButton);
            HomeWindow.Instance.ShowRedPoint(false, Icon.gameObject);
        }
    }
    /// <summary>
    /// 装备强化
    /// </summary>
    public void EquipBoost(bool OnClickBtn = false)
    {
        for (int i = 0; i < Single<CAccountData>.Instance.m_EquipArray.Length; i++)
        {
            CEquipData equip = Single<CAccountData>.Instance.m_EquipArray[i];
            if (equip == null)
                continue;
            if (equip.usEquipID == 0)
                continue;
            CItem initItem = Single<GameConfig>.Instance.GetItemInfo(equip.usEquipID);
            if (initItem == null)
                continue;
            // A missing next item is logged only when the ID is nonzero, because 0 simply means
            // the chain ends.
            CItem nextLevelID = Single<GameConfig>.Instance.GetItemInfo(initItem.sComposeResult[0]);
            if(nextLevelID == null)
            {
                if (initItem.sComposeResult[0] != 0)
                    Debug.LogError("nextLevel Item Data Error,ID " + initItem.sComposeResult[0]);
                continue;
            }
            if (initItem.btQuality != nextLevelID.btQuality)
            {
                continue;
            }
            foreach (KeyValuePair<ushort, ushort> pair in nextLevelID.ComposeMaterialMap)
            {
                CItem ret = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
                if (ret == null)
                    continue;
                if (initItem.usComposeGold <= Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] &&
                           Single<CAccountData>.Instance.m_ItemMap.ContainsKey(pair.Key))
                {
                    if (Single<CAccountData>.Instance.m_ItemMap[pair.Key] >= pair.Value)
                    {
                        if (OnClickBtn)
                        {
                        }
                        else
                        {
                            HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.BookButton);
                            HomeWindow.Instance.ShowRedPoint(true, Icon.gameObject);
                        }
                        return;
                    }
                }
            }
        }
        if (OnClickBtn)
        {
           
        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.BookButton);
            HomeWindow.Instance.ShowRedPoint(false, Icon.gameObject);
        }
    }

    /// <summary>
    /// Clears the dots first, then turns them on if some checked equipment slot has an empty gem
    /// hole while the player holds at least one gemstone. A missing hero or equipment config ends
    /// the method with the dots left cleared.
    /// </summary>
    public void Gemstone(bool OnClickBtn = false)
    {
        if (OnClickBtn)
        {
           
        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.BookButton);
            HomeWindow.Instance.ShowRedPoint(false, Icon.gameObject);
        }
        for (int i = 0; i < Single<CAccountData>.Instance.m_EquipArray.Length; i++)
        {
            ushort[] arrayGem = Single<CAccountData>.Instance.m_EquipArray[i].GemArray;

            CHeroInfo hero = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
            if (hero == null)
            {
                Debug.LogError("HeroInfo is null:" + Single<CAccountData>.Instance.m_usRoleID);
                return;
            }

            CItem equipInfo = Single<GameConfig>.Instance.GetItemInfo(Single<CAccountData>.Instance.m_EquipArray[i].usEquipID);
            if (equipInfo == null)
                return;
            int countGem = 0;
            // countGem becomes 1 at the first held item of the GEMSTONE type and never goes
            // higher. An item key of 0 or one with no config is ignored.
            foreach (KeyValuePair<ushort, ushort> pair in Single<CAccountData>.Instance.m_ItemMap)
            {
                if (pair.Key == 0)
                    continue;
                CItem info = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
                if (info == null)
                    continue;
                if (info.btType == (byte)eItemType.GEMSTONE)
                {
                    countGem += 1;
                    break;
                }
            }
            // Only holes that both the equipment and the hero allow are checked. For example, an
            // item with 3 holes on a hero with 2 checks holes 0 and 1.
            int index = (equipInfo.btHoleNum <= hero.ucHoleNum) ? equipInfo.btHoleNum : hero.ucHoleNum;
     
            for (int j = 0; j < index; j++)
            {
                // A gem ID of 0 marks an empty hole, and slot index 6 is left out of this check.
                if (arrayGem[j] == 0 && countGem>0 &&i != 6)
                {
                    if (OnClickBtn)
                    {
                    }
                    else
                    {
                        HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.BookButton);
                        HomeWindow.Instance.ShowRedPoint(true, Icon.gameObject);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Walks the pets to record firstID. A pet with no pet config ends the method without touching
    /// the dots. Pets whose pet or item quality is Suqare are skipped.
    /// </summary>
    public void PetLevelStart(bool OnClickBtn = false)
    {
        firstID = 0;
        foreach (KeyValuePair<ushort, CPetData> pair in Single<CAccountData>.Instance.m_PetDataDic)
        {
            if (Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(pair.Key))
            {
                if (firstID == 0)
                {
                    firstID = pair.Key;
                }
                CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(pair.Key);
                if (petInfo == null)
                {
                    Debug.LogError("  loadPetData Error  Pet Data not find Id: " + pair.Key);
                    return;
                }
                if (petInfo.btQuality == (byte)eItemQuality.Suqare)
                    continue;
                CPetData pet = Single<CAccountData>.Instance.m_PetDataDic[pair.Key];
                CItem tmpItem = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
                if (tmpItem == null)
                    continue;
                if (tmpItem.btTmpQuality == (byte)eItemQuality.Suqare)
                    continue;
            }

        }
        // After the walk, the dots are cleared unless the call came from a click.
        if (OnClickBtn)
        {

        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.BookButton);
            HomeWindow.Instance.ShowRedPoint(false, Icon.gameObject);
        }
    }

    /// <summary>
    /// Looks for the first pet that has an item config with a nonzero compose result and a
    /// configured next item, and whose IsAdvanced bit is off. Any single material of that next item
    /// must be held in its needed count, and gold must cover the current item's usComposeGold. A
    /// match turns the dots on and returns; finding none clears them.
    /// </summary>
    public void PetLevelAdvanced(bool OnClickBtn = false)
    {
        firstID = 0;
        foreach (KeyValuePair<ushort, CPetData> pair in Single<CAccountData>.Instance.m_PetDataDic)
        {
            CItem dbInfo = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
            if (!Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(pair.Key))
                continue;
            if (firstID == 0)
            {
                firstID = pair.Key;
            }
            // A pet ID with no item config is skipped.
            if (dbInfo == null)
                continue;
            if (dbInfo.sComposeResult[0] == 0)
                continue;

            CPetData pet = Single<CAccountData>.Instance.m_PetDataDic[pair.Key];
            // A pet whose state already has the IsAdvanced bit set is passed over.
            if (GameGlobal.BitIsOn(pet.uiState, (int)ePetState.IsAdvanced))
                continue;
            CItem nextinfo = Single<GameConfig>.Instance.GetItemInfo(dbInfo.sComposeResult[0]);
            if (nextinfo == null)
                continue;
            foreach (KeyValuePair<ushort, ushort> matePair in nextinfo.ComposeMaterialMap)
            {
              
                CItem ret = Single<GameConfig>.Instance.GetItemInfo(matePair.Key);
                if (ret == null)
                    continue;
                if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(matePair.Key) && Single<CAccountData>.Instance.m_ItemMap[matePair.Key] >= matePair.Value && Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] >= dbInfo.usComposeGold)
                {
                    if (OnClickBtn)
                    {

                    }
                    else
                    {
                        HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.BookButton);
                        HomeWindow.Instance.ShowRedPoint(true, Icon.gameObject);
                    }
                    return;
                }
            }
        }
        if (OnClickBtn)
        {
           
        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.BookButton);
            HomeWindow.Instance.ShowRedPoint(false, Icon.gameObject);
        }
    }

    /// <summary>
    /// Walks each pet's skill array, looking up each skill and comparing the player level with its
    /// btNeedLv, and records firstID along the way.
    /// </summary>
    public void PetLevelSkill(bool OnClickBtn = false)
    {
        firstID = 0;
        foreach (KeyValuePair<ushort, CPetData> pair in Single<CAccountData>.Instance.m_PetDataDic)
        {
            if (!Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(pair.Key))
                continue;
            if (firstID == 0)
            {
                firstID = pair.Key;
            }
            CPetData pet = Single<CAccountData>.Instance.m_PetDataDic[pair.Key];
            CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(pair.Key);
            for (int i = 0; i < pet.usSkillArray.Length; i++)
            {
                CSkillInfo info = Single<CSkillManager>.Instance.GetSkillInfo(pet.usSkillArray[i]);
                if (info == null)
                {
                    continue;
                }

                if (Single<CAccountData>.Instance.m_ucLevel < info.btNeedLv)
                {
                    continue;
                }
            }
        }
        // After the walk, the dots are cleared unless the call came from a click.
        if (OnClickBtn)
        {
           
        }
        else
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.BookButton);
            HomeWindow.Instance.ShowRedPoint(false, Icon.gameObject);
        }
    }

    /// <summary>
    /// Follows the compose chain until the quality rises and returns that first higher-quality
    /// item. For example, A(q2)→B(q2)→C(q3) returns C. If the chain ends first, the result is null,
    /// because lastLevel takes the missing value.
    /// </summary>
    private CItem GetNextQualityEquip(CItem item)
    {
        bool canAdvanced = true;
        CItem nextLevel = null;
        CItem lastLevel = item;
        while (canAdvanced)
        {
            nextLevel = Single<GameConfig>.Instance.GetItemInfo(lastLevel.sComposeResult[0]);
            if (nextLevel == null)
            {
                if (lastLevel. sComposeResult[0] != 0)
                    Debug.LogError("nextLevel Item Data Error,ID " + (int)lastLevel.sComposeResult[0]);
                canAdvanced = false;
            }
            else if (lastLevel.btQuality < nextLevel.btQuality)
            {
                canAdvanced = false;
            }
            lastLevel = nextLevel;
        }
        return lastLevel; 
    }

    /// <summary>
    /// Takes exactly one compose step. If the next item has no config, the input item is returned
    /// unchanged.
    /// </summary>
    private CItem GetNextLevelEquip(CItem item)
    {
        CItem nextLevel = null;
        CItem lastLevel = item;
        nextLevel = Single<GameConfig>.Instance.GetItemInfo(lastLevel.sComposeResult[0]);
        if (nextLevel == null)
        {
            if (lastLevel.sComposeResult[0] != 0)
                Debug.LogError("nextLevel Item Data Error,ID " + (int)lastLevel.sComposeResult[0]);
        }
        else
        {
            lastLevel = nextLevel;
        }

        return lastLevel;
    }
}
