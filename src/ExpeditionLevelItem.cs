/*
 * Drives one level entry of an expedition map: a level icon that starts a fight and a chest icon
 * that claims that level's reward. SetInfo is the entry point. It resets the finish markers, reads
 * the level and chest bit maps from account data through GetCurChestState, draws the level with
 * SetLevelEffect and installs both click handlers. The chest state in flag is written by
 * GetCurChestState or SetBoxType and read by SetLevelEffect, SweepOpen and the chest click, so it
 * must be computed before those run. SweepOpen redraws the same entry after a sweep without
 * rebinding the clicks.
 */
using UnityEngine;

public class ExpeditionLevelItem : MonoBehaviour {
    public UISprite _levelIcon;
    public UILabel _itemName;
    public UISprite _boxIcon;

    public GameObject effect;
    public GameObject LevelEffect;
    public GameObject OpenEnd;
    public GameObject BoxOpenEnd;
    public Transform _rewarwRoot;

    private ushort usRewardID;
    /// <summary>
    /// Chest state shared by the draw methods and the chest click handler; it stays at the enum's
    /// default value until GetCurChestState or SetBoxType runs.
    /// </summary>
    private eChestStatus flag;
    /// <summary>
    /// The entry's levelID, kept so the chest claim request can still send it after SetInfo has
    /// returned.
    /// </summary>
    private byte m_index; 

    void Awake()
    {
    }

    /// <summary>
    /// Sets flag and the chest sprite from two account bit maps indexed by level: the expedition
    /// map marks reached levels, the bonus map marks claimed chests. A chest is live only when the
    /// level's bit is on and bit 0 of the expedition map is off. For level 3, bit 3 set in both
    /// maps gives an opened chest, and bit 3 set only in the expedition map gives one that can be
    /// opened. Every other case yields a closed, greyed chest with no red point.
    /// </summary>
    public void GetCurChestState(byte level)
    {
        uint m_TotalCountMap = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_ExpeditionBonus);
        uint etype = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Expedition);
        bool IsOpenLevel = GameGlobal.BitIsOn(etype, (ushort)level);
        if (IsOpenLevel && !GameGlobal.BitIsOn(etype, 0))
        {
            SetBoxType(GameGlobal.BitIsOn(m_TotalCountMap, (ushort)level));
        }
        else
        {
            flag = eChestStatus.eCS_Close;
            this.effect.gameObject.SetActive(false);
            _boxIcon.spriteName = "qrmr_bx1";

            ColorEffect.changeGrey(_boxIcon, true);

            HomeWindow.Instance.ShowRedPoint(false, _boxIcon.gameObject);
        }
    }

    public void SetInfo(ExpeditionData data)
    {
        // The three markers start hidden on every call, and only SetLevelEffect and SetBoxType
        // turn them back on.
        OpenEnd.SetActive(false);
        LevelEffect.SetActive(false);
        BoxOpenEnd.SetActive(false);

        this.m_index = data.levelID;

        // Must run before SetLevelEffect, which reads the flag set here.
        GetCurChestState(m_index);

        _itemName.text = StringX.GetStringX(data.levelName);

       // The reward root is placed at slot m_index * 2 of the window's layout; for example,
       // levelID 3 asks for position 6.
       _rewarwRoot.localPosition = ExpeditionWindow.Instance.GetPosition(m_index * 2);

        SetLevelEffect(data);

        // Assigning onClick replaces any earlier handler, so a repeated SetInfo rebinds the click
        // to the new data. The handler first refuses when the play count for id 13001 has reached
        // the failCount of config entry 13000. It then branches on bit 0 of the expedition map.
        UIEventListener.Get(_levelIcon.gameObject).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            byte playCount = Single<CAccountData>.Instance.GetEctypePlayCount(13001, false);
            byte maxCount = (byte)Single<GameConfig>.Instance.GetExpeditionData()[(ushort)13000].failCount;
            
            if (playCount >= maxCount)
            {
                Tips(Language.Get("20345"));
                return;
            }

            // 远征数据
            uint etype = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Expedition);

            // 当前普通关的状态
            bool IsNormalOpen = GameGlobal.BitIsOn(etype, 0);
            
            // 是否普通关卡
            if (IsNormalOpen == false)
            {
                //判断是否是已经攻打过的最高关
                uint passLevel = GameGlobal.BitOnCount(etype);
                if (GameGlobal.BitIsOn(etype, (ushort)(byte)etype) == false)
                {
                    #region 已经开启普通关卡

                    if (Single<GameConfig>.Instance.GetExpeditionData() == null)
                    {
                        Debug.LogError("ExpeditionData == Null !!!");
                        return;
                    }

                    if (!Single<GameConfig>.Instance.GetExpeditionData().ContainsKey(data.sceneID))
                    {
                        Debug.LogError("not find id" + data.sceneID);
                        return;
                    }

                    ExpeditionData curExpeditionData = Single<GameConfig>.Instance.GetExpeditionData()[data.sceneID];

                    // Only the next unbeaten level can be entered. passLevel counts the set bits,
                    // so with 3 bits set only levelID 4 opens the team window; lower levels show
                    // tip 20346 and higher ones tip 20347.
                    if (curExpeditionData.levelID == passLevel + 1)
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_TeamerInfo;
                        TeamInfoWindow.Instance.SetIndex(data.sceneID, data.levelName);
                    }
                    else
                    {
                        string str = curExpeditionData.levelID < passLevel + 1 ? Language.Get("20346") : Language.Get("20347");
                        Tips(str);
                    }

                    #endregion
                }
                else
                {
                    Tips(Language.Get("20348"));
                }
            }
            else
            {
                // With bit 0 on, only scene 13000 can be entered; every other scene shows tip
                // 20348.
                if (data.sceneID != 13000)
                {
                    Tips(Language.Get("20348"));
                    return;
                }
                Single<CUIManager>.Instance.UIState = eUIState.eUI_TeamerInfo;
                TeamInfoWindow.Instance.SetIndex(data.sceneID, data.levelName);
            }
        };

        UIEventListener.Get(_boxIcon.gameObject).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // Only a chest in the CanOpen state reacts; a closed or already opened chest just
            // plays the click sound.
            if (flag != eChestStatus.eCS_CanOpen)
            {
                return;
            }

            // The chest ID grows by 500 per step of account level plus level offset. Account level
            // 10 and levelID 2 give (10 + 1) * 500 + 10000 = 15500. The ushort cast keeps only the
            // low 16 bits if the sum passes 65535.
            ushort bchestID = (ushort)((Single<CAccountData>.Instance.m_ucLevel + (data.levelID - 1)) * 500 + 10000);

            Single<CUIManager>.Instance.UIState = eUIState.eUI_ChestAwardView;
            TaskAwardWindow.Instance.SetItemMapDic(bchestID, 0, data.uiDreamStone, null);
            TaskAwardWindow.Instance.taskId = data.rewardID;
            CItem item = Single<GameConfig>.Instance.GetItemInfo(data.rewardID);

            // Items of btType 9 also set the award window title from their name; other types leave
            // the title unchanged.
            if (item.btType == 9)
            {
                TaskAwardWindow.Instance.SetTitleName(StringX.GetStringX(item.sName));
            }

            TaskAwardWindow.Instance.OnLoadMapChestsAwardItem(flag, 0, true);

            // The claim is sent from the award window's close button, not from the chest itself.
            // This assignment replaces that button's handler with one bound to this entry's data
            // and index.
            UIEventListener.Get(TaskAwardWindow.Instance.BottomCloseButton).onClick = (a) =>
            {
                uint result = 0;
                CMsgPacket CMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EXPEDITION_BONUS);
                // SetTriggerCount fills result for the baodiID counter. After extra value 14, the
                // packet carries the index, then result cast to a byte, then baodiID, in that
                // order.
                Single<CLottery>.Instance.SetTriggerCount(1, (ushort)data.baodiID, out result);
                CMsg.SetMsgExtra(14);
                CMsg.PushU8(m_index);
                CMsg.PushU8((byte)result);
                CMsg.PushU16((ushort)data.baodiID);
                CMsg.SendMsgToServer(true, 10);
            };
        };
    }

    /// <summary>
    /// Maps the claimed bit to a state. Claimed means Opened, with the open-chest sprite and the
    /// finish marker. Unclaimed means CanOpen, with the glow effect. ChangeSpt takes BoxOpenEnd by
    /// ref, so the object shown afterwards may be a replacement.
    /// </summary>
    void SetBoxType(bool isOpen)
    {
        flag = isOpen ? eChestStatus.eCS_Opened : eChestStatus.eCS_CanOpen;

        this.effect.gameObject.SetActive(flag == eChestStatus.eCS_CanOpen);
        _boxIcon.spriteName = isOpen ? "qrmr_bx1_kai" : "qrmr_bx1";

        
        IConManager.Instance.ChangeSpt("ChesButton", ref BoxOpenEnd);
        BoxOpenEnd.SetActive(flag == eChestStatus.eCS_Opened);
    }

    /// <summary>
    /// Switches the UI state to the message view first; if no MessageWindow instance exists after
    /// that, the text is dropped.
    /// </summary>
    void Tips(string str)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.PopupMessage(str);
        }
    }

    /// <summary>
    /// Greys or highlights the level and chest icons by comparing the level with the number of set
    /// bits in the expedition map. It relies on flag having already been set by GetCurChestState.
    /// With bit 0 on, only scene 13000 is highlighted.
    /// </summary>
    public void SetLevelEffect(ExpeditionData data)
    {
        // 远征数据
        uint etype = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Expedition);
        // 当前开启的关卡数目
        uint level = GameGlobal.BitOnCount(etype);

        ExpeditionData curExpeditionData = Single<GameConfig>.Instance.GetExpeditionData()[data.sceneID];

        if (GameGlobal.BitIsOn(etype, 0))
        {
            if (data.sceneID != 13000)
            {
                LevelEffect.SetActive(false);
                ColorEffect.changeGrey(_levelIcon, true);
                OpenEnd.SetActive(false);
                BoxOpenEnd.SetActive(false);
            }
            else
            {
                OpenEnd.SetActive(false);
                BoxOpenEnd.SetActive(false);
                LevelEffect.SetActive(true);
                ColorEffect.changeGrey(_levelIcon, false);
            }
        }
        // 是否普通关卡
        else
        {
            // 当前为已打通的最高关或者未打通的普通关
            if (curExpeditionData.levelID == level + 1)
            {
                // The next level to fight is shown in full colour with its effect, while its chest
                // stays grey.
                ColorEffect.changeGrey(_levelIcon, false);
                ColorEffect.changeGrey(_boxIcon, true);

                LevelEffect.SetActive(true);
            }
                // 一级关卡未打通
            else if (curExpeditionData.levelID > level + 1)
            {
                // Levels beyond the next one are fully greyed.
                ColorEffect.changeGrey(_levelIcon, true);
                ColorEffect.changeGrey(_boxIcon, true);
            }
            else if (curExpeditionData.levelID < level + 1)
            {
                // 已打通的
                OpenEnd.SetActive(true);
                // Passed levels show the finish marker, a coloured chest and a red point on it.
                LevelEffect.SetActive(false);
                ColorEffect.changeGrey(_levelIcon, false);
                ColorEffect.changeGrey(_boxIcon, false);
                HomeWindow.Instance.ShowRedPoint(true, _boxIcon.gameObject);
            }
        }

        // Runs after every branch, so a claimed chest shows its marker and loses the red point
        // that a passed level would otherwise get.
        if(flag == eChestStatus.eCS_Opened)
        {
            BoxOpenEnd.SetActive(true);
            HomeWindow.Instance.ShowRedPoint(false, _boxIcon.gameObject);
        }
    }

    //扫荡更新
    public void SweepOpen(ExpeditionData data)
    {
        // Recomputes the level highlight after a sweep using the same comparisons as
        // SetLevelEffect, but without the bit 0 case, and leaves flag untouched.
        uint etype = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Expedition);

        uint level = GameGlobal.BitOnCount(etype);

         ExpeditionData curExpeditionData = Single<GameConfig>.Instance.GetExpeditionData()[data.sceneID];

            // 当前为已打通的最高关或者未打通的普通关
        if (curExpeditionData.levelID == level + 1)
        {
            ColorEffect.changeGrey(_levelIcon, false);
            ColorEffect.changeGrey(_boxIcon, true);

            LevelEffect.SetActive(true);
            // The next level to fight is also scrolled into view at its icon's x position.
            ExpeditionWindow.Instance.SetScrollPos(new Vector3(_levelIcon.transform.localPosition.x, 0, 0));
        }
            // 一级关卡未打通
        else if (curExpeditionData.levelID > level + 1)
        {
            ColorEffect.changeGrey(_levelIcon, true);
            ColorEffect.changeGrey(_boxIcon, true);
        }
        else if (curExpeditionData.levelID < level + 1)
        {
            // 已打通的
            OpenEnd.SetActive(true);
            LevelEffect.SetActive(false);
        }

        if (flag == eChestStatus.eCS_Opened)
        {
            BoxOpenEnd.SetActive(true);
            // A claimed chest switches LevelEffect back on, even on a passed level where the
            // branch above hid it.
            LevelEffect.SetActive(true);
            HomeWindow.Instance.ShowRedPoint(false, _boxIcon.gameObject);
        }
    }

  
}
