/*
 * Drives the defeat screen. On waking it switches to menu music, hides the in-game window and
 * wires its buttons. On each enable it hides the PvP panel and, outside PvP, recomputes the red
 * hint markers on the equip, skill, inlay and pet shortcuts from account data and game config;
 * each check stops at its first positive, and some give up on a missing config entry. Every exit
 * button stores a home menu choice in CUIManager and returns home through OnLoseManage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoseWindow : BaseWindow
{
    /// <summary>
    /// Points at the most recently woken window, assigned in Awake.
    /// </summary>
    public static LoseWindow Instance { get; private set; }
    public UISprite spt;
    public GameObject titleBar;
    public GameObject equipButton;
    public GameObject skillButton;
    public GameObject inlayButton;
    public GameObject petButton;
    /// <summary>
    /// Panel holding WinEndLabel and BaseScorceLabel; hidden on every enable and shown only by
    /// PvpLostInfo.
    /// </summary>
    public GameObject pvpObject;
    public GameObject ButtonOk;
    public LoseWindow()
    {
    }

    private void Awake()
    {
        base.Awake(true);
        Instance = this;
        // Zero means no home submenu; the shortcut handlers overwrite it with 1 to 4, while the OK
        // button leaves it at 0.
        Single<CUIManager>.Instance.OpenHomeMenuID = 0;
        // Menu music replaces the stage track only when the account has music switched on;
        // otherwise the stage audio keeps playing.
        if (Single<CAccountData>.Instance.isSystem[(int)sysType.sysMUSIC])
        {
            GameMain.Instance.GameStageAudioSourceComp.Stop();
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.menu);
        }
        if (GameWindow.Instance != null)
        {
            GameWindow.Instance.gameObject.SetActive(false);
        }
        UIEventListener.Get(this.ButtonOk).onClick = Button_OK;
        // The title bar and the four shortcuts share one level test, and their handlers are
        // attached under the same test, so in Awake a hidden shortcut never gets a click handler.
        titleBar.SetActive(Single<CAccountData>.Instance.m_ucLevel > 255);
        equipButton.SetActive(Single<CAccountData>.Instance.m_ucLevel > 255);
        skillButton.SetActive(Single<CAccountData>.Instance.m_ucLevel > 255);
        inlayButton.SetActive(Single<CAccountData>.Instance.m_ucLevel > 255);
        petButton.SetActive(Single<CAccountData>.Instance.m_ucLevel > 255);
        if (Single<CAccountData>.Instance.m_ucLevel > 255)
        {
            UIEventListener.Get(this.equipButton).onClick = equipButtonEvent;
            UIEventListener.Get(this.skillButton).onClick = skillButtonEvent;
            UIEventListener.Get(this.inlayButton).onClick = inlayButtonEvent;
            UIEventListener.Get(this.petButton).onClick = petButtonEvent;
        }
        IConManager.Instance.ChangeSpt("lose", ref this.spt);
    }

    private void OnEnable()
    {
        // Hidden on every enable so a panel from an earlier defeat does not linger; PvpLostInfo
        // turns it back on, so it must run after this for the panel to stay visible.
        this.pvpObject.SetActive(false);
        // Markers are recomputed only outside PvP; in PvP they keep whatever state they already
        // had.
        if (!Single<CSceneManager>.Instance.IsPvP())
        {
            this.showLoseRed();
        }
    }

    private void showLoseRed()
    {
        // All four markers are cleared first, because each check below can only turn its own
        // marker on; without this a marker from an earlier show would survive.
        this.ShowRedPoint(false, new GameObject[]
        {
            this.equipButton,
            this.skillButton,
            this.inlayButton,
            this.petButton
        });
        this.showLoseRedBack();
        this.showLoseRedSkill();
        this.showLoseRedInlay();
        this.showLoseRedPet();
    }

    public void PvpLostInfo(uint uiEndWinPt)
    {
        this.pvpObject.SetActive(true);
        UILabel component = this.pvpObject.transform.Find("WinEndLabel").GetComponent<UILabel>();
        UILabel component2 = this.pvpObject.transform.Find("BaseScorceLabel").GetComponent<UILabel>();
        uint totalCountMap = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_PVPSeriesWin);
        // A zero streak clears the label rather than showing a zero.
        if (uiEndWinPt > 0u)
        {
            component.text = string.Format(Language.Get(15024), uiEndWinPt);
        }
        else
        {
            component.text = string.Empty;
        }
        // Without abattoir config the score label keeps its previous text, and the same happens
        // when FailurePoints is zero.
        if (Single<GameConfig>.Instance.m_CAbattoirInfoData == null)
        {
            return;
        }
        if (Single<GameConfig>.Instance.m_CAbattoirInfoData.FailurePoints > 0)
        {
            component2.text = Language.Get(15021) + Single<GameConfig>.Instance.m_CAbattoirInfoData.FailurePoints;
        }
    }

    /// <summary>
    /// Lights the equip marker when an equipped item can be upgraded with the gold and materials
    /// the player holds, scanning slots in order and ending at the first success.
    /// </summary>
    private void showLoseRedBack()
    {
        for (int i = 0; i < Single<CAccountData>.Instance.m_EquipArray.Length; i++)
        {
            CEquipData cEquipData = Single<CAccountData>.Instance.m_EquipArray[i];
            // Null slots are logged and skipped; the scan goes on.
            if (cEquipData == null)
            {
                Debug.LogError(" OnLoadPlayerEquipInfo Error  EquipInfo not find ID: ");
            }
            else
            {
                // An equip ID of 0 is treated as an empty slot.
                if (cEquipData.usEquipID != 0)
                {
                    CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(cEquipData.usEquipID);
                    if (itemInfo == null)
                    {
                        Debug.LogError(" OnLoadPlayerEquipInfo Error  EquipInfo not find ID: " + cEquipData.usEquipID);
                        // A missing config entry abandons the whole scan, so later slots go
                        // unchecked.
                        return;
                    }
                    // The first compose result is the next-level item; if it can't be found the
                    // scan ends, and the error is logged only for a nonzero ID.
                    CItem itemInfo2 = Single<GameConfig>.Instance.GetItemInfo(itemInfo.sComposeResult[0]);
                    if (itemInfo2 == null)
                    {
                        if (itemInfo.sComposeResult[0] != 0)
                        {
                            Debug.LogError("nextLevel Item Data Error,ID " + itemInfo.sComposeResult[0]);
                        }
                        return;
                    }
                    // When the next item's quality is not higher, gold and materials decide;
                    // otherwise player level and material counts decide.
                    if (itemInfo.btQuality >= itemInfo2.btQuality)
                    {
                        using (Dictionary<ushort, ushort>.Enumerator enumerator = itemInfo2.ComposeMaterialMap.GetEnumerator())
                        {
                            // Every path through this body breaks or returns, so only the first
                            // material the dictionary yields is tested, together with the current
                            // item's gold cost.
                            while (enumerator.MoveNext())
                            {
                                KeyValuePair<ushort, ushort> current = enumerator.Current;
                                CItem itemInfo3 = Single<GameConfig>.Instance.GetItemInfo(current.Key);
                                if (itemInfo3 == null)
                                {
                                    Debug.LogError("Advance Item Compose Material Error ID:" + current.Key);
                                    return;
                                }
                                // Compares the current item's compose gold with the gold coin
                                // balance; too little gold ends the loop without a marker.
                                if (itemInfo.usComposeGold <= Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold])
                                {
                                    if (!Single<CAccountData>.Instance.m_ItemMap.ContainsKey(current.Key))
                                    {
                                        break;
                                    }
                                    if (Single<CAccountData>.Instance.m_ItemMap[current.Key] < current.Value)
                                    {
                                        break;
                                    }
                                    this.ShowRedPoint(true, new GameObject[]
                                    {
                                        this.equipButton
                                    });
                                    return;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // num counts materials held in sufficient quantity; a material not held at
                        // all is skipped, but one held short stops the count.
                        int num = 0;
                        if (itemInfo.btComposeLevel <= Single<CAccountData>.Instance.m_ucLevel)
                        {
                            using (Dictionary<ushort, ushort>.Enumerator enumerator = itemInfo2.ComposeMaterialMap.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    KeyValuePair<ushort, ushort> current2 = enumerator.Current;
                                    CItem itemInfo4 = Single<GameConfig>.Instance.GetItemInfo(current2.Key);
                                    if (itemInfo4 == null)
                                    {
                                        Debug.LogError("Advance Item Compose Material Error ID:" + current2.Key);
                                        return;
                                    }
                                    if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(current2.Key))
                                    {
                                        if (Single<CAccountData>.Instance.m_ItemMap[current2.Key] < current2.Value)
                                        {
                                            break;
                                        }
                                        num++;
                                    }
                                }
                            }
                            // Exactly two sufficient materials light the marker. Example: needing
                            // A×3 with 5 held and B×1 with 1 held gives num 2; with only 2 of A
                            // the loop breaks at num 0.
                            if (num == 2)
                            {
                                this.ShowRedPoint(true, new GameObject[]
                                {
                                    this.equipButton
                                });
                                return;
                            }
                        }
                        else
                        {
                            // A compose level above the player's level leaves the slot loop, so
                            // later slots are not examined.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lights the skill marker for the first learned skill that has a level-up skill, whose
    /// required level the player meets, and whose btIndex is below the guild skill type; skills
    /// missing from config are logged and skipped.
    /// </summary>
    private void showLoseRedSkill()
    {
        for (int i = 0; i < Single<CAccountData>.Instance.m_SkillArray.Count; i++)
        {
            CSkillInfo skillInfo = Single<CSkillManager>.Instance.GetSkillInfo(Single<CAccountData>.Instance.m_SkillArray[i]);
            if (skillInfo == null)
            {
                Debug.LogError(" Load SKill Info Error Id :" + Single<CAccountData>.Instance.m_SkillArray[i]);
            }
            else
            {
                // GetHashCode on an enum value returns its underlying integer, so btIndex is
                // compared with eST_GUILDSKILL's numeric value.
                if (skillInfo.btIndex < eSkillType.eST_GUILDSKILL.GetHashCode() && Single<CAccountData>.Instance.m_ucLevel >= skillInfo.btNeedLv && skillInfo.usLevelupSkill != 0)
                {
                    this.ShowRedPoint(true, new GameObject[]
                    {
                        this.skillButton
                    });
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Lights the inlay marker when the player holds an item of btType 8 and some equipped item has
    /// an empty gem hole.
    /// </summary>
    private void showLoseRedInlay()
    {
        bool flag = false;
        // This pass only tests whether such an item is held, by key, without reading its count;
        // key 0 is skipped, and an item missing from config abandons the check.
        foreach (KeyValuePair<ushort, ushort> current in Single<CAccountData>.Instance.m_ItemMap)
        {
            if (current.Key == 0)
            {
                continue;
            }
            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(current.Key);
            if (itemInfo == null)
            {
                Debug.LogError("item is none:" + current.Key);
                return;
            }
            if (itemInfo.btType == 8)
            {
                flag = true;
                break;
            }
        }
        for (int i = 0; i < Single<CAccountData>.Instance.m_EquipArray.Length; i++)
        {
            CItem itemInfo2 = Single<GameConfig>.Instance.GetItemInfo(Single<CAccountData>.Instance.m_EquipArray[i].usEquipID);
            // Slots whose equip ID has no config entry are passed over.
            if (itemInfo2 != null)
            {
                // Only the first btHoleNum entries of GemArray are read, so it must be at least
                // that long; a 0 entry counts as an empty hole.
                byte btHoleNum = itemInfo2.btHoleNum;
                ushort[] gemArray = Single<CAccountData>.Instance.m_EquipArray[i].GemArray;
                for (int j = 0; j < (int)btHoleNum; j++)
                {
                    if (gemArray[j] == 0 && flag)
                    {
                        this.ShowRedPoint(true, new GameObject[]
                        {
                            this.inlayButton
                        });
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lights the pet marker in two passes: owned pets whose next form has a compose material held
    /// in enough quantity, then unowned low-quality pets whose own materials are held. One
    /// sufficient material is enough.
    /// </summary>
    private void showLoseRedPet()
    {
        // Model IDs already checked, so owned pets sharing a model are tested once.
        List<ushort> list = new List<ushort>();
        using (Dictionary<ushort, CPetData>.Enumerator enumerator = Single<CAccountData>.Instance.m_PetDataDic.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<ushort, CPetData> current = enumerator.Current;
                // The same key is looked up both as pet info and as item info.
                CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(current.Key);
                if (petInfo == null)
                {
                    Debug.LogError("  loadPetData Error  Pet Data not find Id: " + current.Key);
                }
                else
                {
                    CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(current.Key);
                    if (itemInfo == null)
                    {
                        Debug.LogError("  loadPetData Error  Pet Item Data not find Id: " + current.Key);
                        return;
                    }
                    CItem itemInfo2;
                    // A compose result of 0 makes itemInfo2 the item itself, and no material check
                    // runs for that pet.
                    if (itemInfo.sComposeResult[0] == 0)
                    {
                        itemInfo2 = itemInfo;
                    }
                    else
                    {
                        itemInfo2 = Single<GameConfig>.Instance.GetItemInfo(itemInfo.sComposeResult[0]);
                        if (itemInfo2 == null)
                        {
                            Debug.LogError(" this item can't not Compound, the sComposeResult is null ID:" + itemInfo.uiID);
                            continue;
                        }
                        if (!list.Contains(petInfo.usModelID))
                        {
                            list.Add(petInfo.usModelID);
                            using (Dictionary<ushort, ushort>.Enumerator enumerator2 = itemInfo2.ComposeMaterialMap.GetEnumerator())
                            {
                                while (enumerator2.MoveNext())
                                {
                                    KeyValuePair<ushort, ushort> current2 = enumerator2.Current;
                                    ushort key = current2.Key;
                                    ushort value = current2.Value;
                                    // Any single material held in at least the required count
                                    // lights the marker; the remaining ones are not checked.
                                    if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(key) && Single<CAccountData>.Instance.m_ItemMap[key] >= value)
                                    {
                                        this.ShowRedPoint(true, new GameObject[]
                                        {
                                            this.petButton
                                        });
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Second pass covers pet definitions of quality 1 or less that the player does not own
        // yet.
        foreach (KeyValuePair<ushort, CPetsInfo> current3 in Single<CPetsManager>.Instance.m_PetsPropDic)
        {
            CPetsInfo value2 = current3.Value;
            if (value2.btQuality <= 1)
            {
                bool flag = false;
                using (Dictionary<ushort, CPetData>.Enumerator enumerator3 = Single<CAccountData>.Instance.m_PetDataDic.GetEnumerator())
                {
                    while (enumerator3.MoveNext())
                    {
                        KeyValuePair<ushort, CPetData> current4 = enumerator3.Current;
                        CItem itemInfo3 = Single<GameConfig>.Instance.GetItemInfo(current4.Key);
                        // Ownership is matched by comparing the definition's model ID with
                        // usRWeapon of each owned pet's item.
                        if (value2.usModelID == itemInfo3.usRWeapon)
                        {
                            flag = true;
                            break;
                        }
                    }
                }
                if (!flag)
                {
                    CItem itemInfo4 = Single<GameConfig>.Instance.GetItemInfo(current3.Key);
                    if (itemInfo4 == null)
                    {
                        Debug.LogError("  loadPetData Error  Pet Item Data not find Id: " + current3.Key);
                        return;
                    }
                    using (Dictionary<ushort, ushort>.Enumerator enumerator4 = itemInfo4.ComposeMaterialMap.GetEnumerator())
                    {
                        while (enumerator4.MoveNext())
                        {
                            KeyValuePair<ushort, ushort> current5 = enumerator4.Current;
                            ushort key2 = current5.Key;
                            ushort value3 = current5.Value;
                            if (Single<CAccountData>.Instance.m_ItemMap.ContainsKey(key2) && Single<CAccountData>.Instance.m_ItemMap[key2] >= value3)
                            {
                                this.ShowRedPoint(true, new GameObject[]
                                {
                                    this.petButton
                                });
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the active state of the child named RedPoint(Clone) under each given object. A null
    /// array does nothing, and the first object lacking that child stops the loop; for example, if
    /// skillButton lacks it, clearing all four changes only equipButton.
    /// </summary>
    public void ShowRedPoint(bool isShow, params GameObject[] go)
    {
        if (go == null)
        {
            return;
        }
        for (int i = 0; i < go.Length; i++)
        {
            Transform transform = go[i].transform.FindChild("RedPoint(Clone)");
            if (transform == null)
            {
                return;
            }
            transform.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Each shortcut plays the button sound, stores its menu choice (equip 1, skill 2, inlay 3, pet
    /// 4) and then leaves the same way OK does.
    /// </summary>
    private void equipButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<CUIManager>.Instance.OpenHomeMenuID = 1;
        this.OnLoseManage();
    }

    private void skillButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<CUIManager>.Instance.OpenHomeMenuID = 2;
        this.OnLoseManage();
    }

    private void inlayButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<CUIManager>.Instance.OpenHomeMenuID = 3;
        this.OnLoseManage();
    }

    private void petButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<CUIManager>.Instance.OpenHomeMenuID = 4;
        this.OnLoseManage();
    }

    private void Button_OK(GameObject go)
    {
        // Resets the account's point index before leaving; OpenHomeMenuID stays at 0 from Awake.
        Single<CAccountData>.Instance.m_PointIndex = 0;
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        this.OnLoseManage();
    }

    private void OnLoseManage()
    {
        // Monsters are destroyed only in ectype scenes, before returning home.
        if (Single<CSceneManager>.Instance.IsEctype())
        {
            Single<CFighterManager>.Instance.DestoryMonster();
        }
        Single<CSceneManager>.Instance.GoHome();
    }

    private void ClearEvent()
    {
        UIEventListener.Get(this.ButtonOk).onClick = null;
    }

    private void ClearReference()
    {
        this.ButtonOk = null;
    }

    /// <summary>
    /// Detaches the OK button's handler and drops its reference; the shortcut handlers are not
    /// touched here.
    /// </summary>
    private void OnDestroy()
    {
        this.ClearEvent();
        this.ClearReference();
    }
}
