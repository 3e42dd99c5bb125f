/*
 * Drives the battle victory screen: Awake hides its buttons, places its root by the scene's
 * victory flag, switches music and registers the static Instance. Callers then use the Init method
 * for their mode, which lights stars, plays "win2", fills award icons and labels, and ends in
 * IsLevel. IsLevel shows the buttons at once or, after a level-up, waits two seconds and opens the
 * level-up window first. The buttons lead to Button_OK, which sends the player home once, or to
 * BattleAgain, which requests a replay of the selected scene.
 */
using UnityEngine;
using System.Collections.Generic;


public class WinWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code can test it for null to learn whether
    /// this screen exists.
    /// </summary>
    public static WinWindow Instance { get; private set; }
    public UISprite spt;
    /// <summary>
    /// The Init methods index these by star position; loops that run to 3 or to a passed count need
    /// at least that many entries.
    /// </summary>
    public GameObject[] StarArray = new GameObject[3];
    public GameObject m_objRewardIcon;

    public Animator animComp;
    /// <summary>
    /// The item-map Init methods fill these from index 0 for each reward found in config, so a map
    /// must hold no more found items than this array has slots.
    /// </summary>
    public AwardIcon[] AwardIconArray = new AwardIcon[5];
    public UILabel lblRank;
    [Header("经验")]
    public GameObject AwardInfoBar;
    public UILabel expLabel;
    public UILabel goldLabel;
    public UILabel gemLabel;

    public GameObject ButtonNextObj;
    public GameObject ButtonBackObj;
    public GameObject m_objObjNewGame;

    public UILabel lb_Des;
    public UILabel lb_Name;
    public GameObject go_Tip;
    public UISprite sp_Tip;

    #region 末日决战满屋子的勇气
    [Header("末日决战勇气")]
    public UILabel m_labCourageNum;
    public UILabel m_labCourageName;
    public UISprite m_SptCourage;

    #endregion

    public GameObject m_showTips;
    private uint tmpCount  = 0 ;
    void Awake()
    {
        ButtonNextObj.gameObject.SetActive(false);
        ButtonBackObj.gameObject.SetActive(false);
        m_objObjNewGame.gameObject.SetActive(false);
        m_pvpObj.gameObject.SetActive(false);

        // Replaces any inspector value with the AwardIcon prefab loaded from Resources.
        m_objRewardIcon = Resources.Load("AwardIcon") as GameObject;

        if (GameWindow.Instance != null)
            GameWindow.Instance.gameObject.SetActive(false);

        Instance = this;

        // The scene's victory flag goes to BaseWindow.Awake and also picks the root position: zero
        // when won, 270 units to the right otherwise.
        base.Awake(CSceneManager.Instance.m_SceneData.bVictory);


        m_rootMain.transform.localPosition = CSceneManager.Instance.m_SceneData.bVictory ? Vector3.zero : new Vector3(270f, 0, 0);

        // Only when the music setting is on is the stage audio stopped and this window's audio
        // started; with it off, neither source is touched.
        if (CAccountData.Instance.isSystem[(int)sysType.sysMUSIC] == true)
        {
            GameMain.Instance.GameStageAudioSourceComp.Stop();
            audioSource.Play();
        }

        IConManager.Instance.ChangeSpt("win", ref spt);
        // The new-game button replays the selected scene through BattleAgain.
        UIEventListener.Get(m_objObjNewGame).onClick = (_) =>
        {
            BattleAgain();
        };


    }
    /// <summary>
    /// Button_OK and Button_Again set this after their first GoHome, so later clicks return early
    /// and GoHome runs once.
    /// </summary>
    private bool flag = false;
    /// <summary>
    /// isLevel is true only when called from InitDelay after a level-up. In dungeon scenes
    /// (IsEctype or IsSeniorEctype), an account above GameGlobal.NeedLevel gets the replay and back
    /// buttons, and one at or below it gets a single Next button labelled for returning to the
    /// city. Every other scene gets Next bound straight to Button_OK. Each handler sets
    /// CUIManager.OpenHomeMenuID before calling Button_OK.
    /// </summary>
    void ShowButton(bool isLevel)
    {
        // City scenes reset the home menu id to 0 before any button is set up.
        if (CSceneManager.Instance.IsCityK())
        {
            CUIManager.Instance.OpenHomeMenuID = 0;
        }

        if (CSceneManager.Instance.IsEctype() || CSceneManager.Instance.IsSeniorEctype())
        {
            if (CAccountData.Instance.m_ucLevel > GameGlobal.NeedLevel)
            {
                m_objObjNewGame.gameObject.SetActive(true);
                ButtonBackObj.gameObject.SetActive(true);
                ButtonNextObj.gameObject.SetActive(false);

                if (ButtonNextObj.activeInHierarchy)
                {
                    ButtonNextObj.GetComponentInChildren<UILabel>().text = Language.Get("CONTINUE_FIGHT");
                }
                // Next sets the menu id to 0 after a level-up and to 7 otherwise.
                UIEventListener.Get(ButtonNextObj).onClick = (go) =>
                {
                    if (isLevel)
                    {
                        CUIManager.Instance.OpenHomeMenuID = 0;
                    }
                    else
                    {
                        CUIManager.Instance.OpenHomeMenuID = 7;
                    }
                    Button_OK(go);
                };

                // With a selected item, Back sets the menu id to 0 after a level-up or 1
                // otherwise. Without one, it calls Button_OK directly and leaves the id as it was.
                if (CUIManager.Instance.selectItem != null)
                {
                    UIEventListener.Get(ButtonBackObj).onClick = (go) =>
                    {
                        if (isLevel)
                        {
                            CUIManager.Instance.OpenHomeMenuID = 0;
                        }
                        else
                        {
                            CUIManager.Instance.OpenHomeMenuID = 1;
                        }
                        Button_OK(go);
                    };
                }
                else
                {
                    UIEventListener.Get(ButtonBackObj).onClick = Button_OK;
                }

            }
            else
            {
                m_objObjNewGame.gameObject.SetActive(false);
                ButtonNextObj.gameObject.SetActive(true);
                ButtonNextObj.GetComponentInChildren<UILabel>().text = Language.Get("RETURN_CITY");
                ButtonBackObj.gameObject.SetActive(false);
                // At or below the level threshold, Next sets the menu id to 1 when an item is
                // selected and to 255 otherwise.
                if (CUIManager.Instance.selectItem != null)
                {
                    UIEventListener.Get(ButtonNextObj).onClick = (go) =>
                    {
                        CUIManager.Instance.OpenHomeMenuID = 1;
                        Button_OK(go);
                    };
                }
                else
                {
                    UIEventListener.Get(ButtonNextObj).onClick = (go) =>
                    {
                        CUIManager.Instance.OpenHomeMenuID = 255;
                        Button_OK(go);
                    };
                }
            }

        }
        else
        {
            m_objObjNewGame.gameObject.SetActive(false);
            ButtonBackObj.gameObject.SetActive(false);
            ButtonNextObj.gameObject.SetActive(true);
            ButtonNextObj.GetComponent<UISprite>().spriteName = "anniu09";
            UIEventListener.Get(ButtonNextObj).onClick = Button_OK;
            ButtonNextObj.GetComponentInChildren<UILabel>().text = Language.Get("RETURN_CITY");
        }


        // The guide manager resumes only after the buttons are wired.
        GuideManager.Instance.Resume();
    }

    void OnEnable()
    {
        if (GameWindow.Instance != null)
        {
            GameWindow.Instance.CloseResurrectWindow();
        }

        // The courage panel's parent is shown only for the guild boss scene id, explore scenes and
        // guild boss scenes; it is hidden for every other scene.
        m_labCourageNum.transform.parent.gameObject.SetActive(CSceneManager.Instance.m_SceneData.usID == (ushort)eSceneSegmen.eGuildBoss|| CSceneManager.Instance.IsExplore()|| CSceneManager.Instance.IsGuildBoss());//工会探索

    }

    /// <summary>
    /// Checks run in order. Too little activity opens the top-up window, a used-up play count pops
    /// a message, and a missing gift config logs an error; these three return before anything else
    /// changes. Missing scene or chapter data returns later, after the time scale and sound are
    /// set. Only when all pass is the game window destroyed and the replay request sent.
    /// </summary>
    void BattleAgain()
    {
        int nCount = 1;
        if (CAccountData.Instance.m_usActivityValue < CSceneManager.Instance.selectScene.usActivity)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.show(eBuyCountType.eBCT_Activity, 0);
            }
            return;
        }
        //否著再看剩余挑战次数是否还够，如果不够就挑战剩余的次数
        if (CAccountData.Instance.GetEctypePlayCount(CSceneManager.Instance.selectScene.usID) == CSceneManager.Instance.selectScene.btCount)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(CUIManager.Instance.localText(sLocalStrID.eLS_ectypeInfoPlayedOut));
            }
            return;
        }
        if (CSceneManager.Instance.selectScene.btCount - CAccountData.Instance.GetEctypePlayCount(CSceneManager.Instance.selectScene.usID) < 1)
        {
            nCount = CSceneManager.Instance.selectScene.btCount - CAccountData.Instance.GetEctypePlayCount(CSceneManager.Instance.selectScene.usID);
        }


        if (!GameConfig.Instance.m_CGiftInfos.ContainsKey(CSceneManager.Instance.selectScene.usGiftID))
        {
            Debug.LogError("GiftInfo is empty:" + CSceneManager.Instance.selectScene.usGiftID);
            return;
        }
        // Restores normal game speed before the scene switch.
        Time.timeScale = 1.0f;
        LevelMusicManager.instance.PlayMusic((int)SceneMusic.CommandButton, false, MusicTag.button);
        CSceneData infoByID = GameConfig.Instance.GetSceneInfo(CSceneManager.Instance.selectScene.usID);
        if (infoByID == null)
        {
            return;
        }
        CChapterInfo curChapterInfo = GameConfig.Instance.GetChapterInfo(CAccountData.Instance.m_ChapterIndex);
        if (null == curChapterInfo)
        {
            return;
        }
        if (GameWindow.Instance != null)
        {
            // DestroyImmediate removes the old game window within this call rather than at frame
            // end, before the loading window opens and the scene data is prepared.
            DestroyImmediate(GameWindow.Instance.gameObject);
        }
        CChapterInfo.CMapPoint point = curChapterInfo.listMap[(int)CAccountData.Instance.m_MapPointIndex];

        CUIManager.Instance.ShowLoadingWindow(false);
        CCityManager.Instance.Clear();
        CSceneManager.Instance.PrepairEctypeData(infoByID);
        CSceneManager.Instance.usGiftID = CSceneManager.Instance.selectScene.usGiftID;
        // The scene change is marked in progress before the request goes out.
        CMsgFactory.Instance.m_bIsChangingScene = true;
        // Packet layout: chapter index and map point index as bytes, then scene id and card item
        // id as 16-bit values.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_GT2M_REQ_MAIN_TASK);
        msg.PushU8(CAccountData.Instance.m_ChapterIndex);
        msg.PushU8(CAccountData.Instance.m_MapPointIndex);
        msg.PushU16(CSceneManager.Instance.selectScene.usID);
        // The experience card id is sent only if the account holds at least one; for example,
        // holding 3 sends the id, while holding 0 or none sends 0.
        ushort itemId = 0;
        if (CAccountData.Instance.m_ItemMap.ContainsKey(ChapterWindowDataManage.Instance.CanCatdExp) && CAccountData.Instance.m_ItemMap[ChapterWindowDataManage.Instance.CanCatdExp] > 0)
        {
            itemId = ChapterWindowDataManage.Instance.CanCatdExp;
        }
        msg.PushU16(itemId);//绑定的卡片id
        Debug.Log("CanCatdExp = " + itemId);
        msg.SendMsgToServer(true, 10.0f, null);
        GameMain.Instance.ResetAngle();
    }
    public void HideWinWindow()
    {
        // Destroying the object triggers OnDestroy, which clears the Next handler and Instance.
        Destroy(gameObject);
    }

    /// <summary>
    /// The rank label appears only when playerIndex is below rank. For example, playerIndex 2 with
    /// rank 10 shows a label formatted with 2, while playerIndex 10 hides it. A nonzero count fills
    /// the first award icon as points.
    /// </summary>
    public void InitUI(CHeroInfo HeroInfo, uint playerIndex, uint rank, uint count = 0)
    {
        for (int i = 0; i < StarArray.Length; i++)
            StarArray[i].SetActive(true);

        animComp.Play("win2");

        AwardInfoBar.SetActive(false);
        lblRank.gameObject.SetActive(playerIndex < rank);
        if (playerIndex < rank)
        {
            lblRank.text = string.Format(Language.Get("20049"), playerIndex);
        }

        if (0 != count)
        {
            AwardIconArray[0].InitICon("jifen", count, CUIManager.Instance.localText(1406), CUIManager.Instance.localText(1407), CAccountData.eCoinType.eCT_CoinTypeMax);
            AwardIconArray[0].gameObject.SetActive(true);
        }
        //显示结算战报按钮
        IsLevel();
    }
    #region 天梯
    /// <summary>
    /// Tips are hidden and the PvP panel is shown before its labels are filled. Each score label is
    /// written only when its value is above zero, so a zero keeps whatever text the label already
    /// has.
    /// </summary>
    public void InitPvP(uint wincount, uint uiBase, uint uiWinPt, uint uiEndWinPt, SMsgS2CReward reward)
    {
        UILabel pvpWinCarom = m_pvpObj.transform.Find("CaromLabel").GetComponent<UILabel>();
        UILabel pvpBasetrScore = m_pvpObj.transform.Find("BaseScroseLabel").GetComponent<UILabel>();
        UILabel pvpfinalScore = m_pvpObj.transform.Find("FinalScroseLabel").GetComponent<UILabel>();
        UILabel pvpCaromScore = m_pvpObj.transform.Find("CaromScroceLabel").GetComponent<UILabel>();

        m_showTips.gameObject.SetActive(false);
        m_pvpObj.gameObject.SetActive(true);
        if (CAccountData.Instance.currentPvpWin > 0)
        {
            pvpWinCarom.text = string.Format(Language.Get(15015), CAccountData.Instance.currentPvpWin);
        }
        if (uiBase > 0)
        {
            pvpBasetrScore.text = Language.Get(15021) + uiBase;
        }
        if (uiWinPt > 0)
        {
            pvpCaromScore.text = Language.Get(15022) + uiWinPt;
        }
        if (uiEndWinPt > 0)
        {
            pvpfinalScore.text = string.Format(Language.Get(15023), uiEndWinPt);
        }

        // Lights the first three stars regardless of result.
        for (int i = 0; i < 3; i++)
            StarArray[i].SetActive(true);

        animComp.Play("win2");
        int GetItemCount = reward.GetItemMap.Count;
        int index = 0;
        // Icons are centred in a row at y -190. With an even count n, icon i sits at
        // (2i-(n-1))*55, so four items land at -165, -55, 55, 165. With an odd count it sits at
        // (i-n/2)*110 using integer division, so three items land at -110, 0, 110. Items missing
        // from config are logged and take no slot.
        foreach (KeyValuePair<ushort, ushort> pair in reward.GetItemMap)
        {
            CItem itemInfo = GameConfig.Instance.GetItemInfo(pair.Key);
            if (itemInfo == null)
            {
                Debug.LogError(" Item not Find ID: " + pair.Key);
            }
            else
            {
                AwardIconArray[index].InitICon(itemInfo, true, false, pair.Value);
                int x = GetItemCount % 2 == 0 ? ((index * 2) - (GetItemCount - 1)) * 55 : (index - (GetItemCount / 2)) * 110;
                AwardIconArray[index].gameObject.SetActive(true);
                AwardIconArray[index].transform.localPosition = new Vector3(x, -190, 0);
                index++;
            }
        }

        IsLevel();
    }
    #endregion 天梯
    /// <summary>
    /// Story mode lights every star and hides the reward bar, with no items.
    /// </summary>
    public void InitStory()
    {
        for (int i = 0; i < StarArray.Length; i++)
            StarArray[i].SetActive(true);

        animComp.Play("win2");

        AwardInfoBar.SetActive(false);

        IsLevel();
    }
    /// <summary>
    /// starCount is a plain count here: stars 0 to starCount-1 light, so it must not exceed
    /// StarArray's length.
    /// </summary>
    public void InitUI(int starCount)
    {
        for (byte i = 0; i < starCount; i++)
        {
            StarArray[i].SetActive(true);
        }
        animComp.Play("win2");

        IsLevel();
    }

    /// <summary>
    /// starCount is read as bits here, and only bits below its own value are tested. For example, 5
    /// tests bits 0 to 4, and since bits 0 and 2 are set, stars 0 and 2 light.
    /// </summary>
    public void InitUI(byte starCount)
    {
        for (byte i = 0; i < starCount; i++)
        {
            if (GameGlobal.BitIsOn(starCount, i))
            {
                StarArray[i].SetActive(true);
            }
        }
        animComp.Play("win2");
        IsLevel();
    }

    /// <summary>
    /// Every Init path ends here. After a level-up, and only while GameMain exists, a one-shot
    /// two-second delay calls InitDelay; otherwise the buttons are shown at once with isLevel
    /// false.
    /// </summary>
    public void IsLevel()
    {
        if (CAccountData.Instance.bIsLevelup)
        {
            if (GameMain.Instance != null)
            {
                CTimeDelayerManager.Instance.SetTimeDelayer(2.0f, InitDelay, 1, false, true);
            }
        }
        else
        {
            ShowButton(false);
        }

    }
    /// <summary>
    /// Uses the same bitwise star rule as InitUI(byte) plus the centred item row described in
    /// InitPvP.
    /// </summary>
    public void InitUI(byte starCount, Dictionary<ushort, ushort> GetItemMap)
    {
        for (byte i = 0; i < starCount; i++)
        {
            if (GameGlobal.BitIsOn(starCount, i))
            {
                StarArray[i].SetActive(true);
            }
        }
        animComp.Play("win2");
        int GetItemCount = GetItemMap.Count;
        int index = 0;
        foreach (KeyValuePair<ushort, ushort> pair in GetItemMap)
        {
            CItem itemInfo = GameConfig.Instance.GetItemInfo(pair.Key);
            if(itemInfo == null)
            {
                Debug.LogError(" Item not Find ID: " + pair.Key);
            }
            else
            {
                AwardIconArray[index].InitICon(itemInfo, true, false, pair.Value);
                int x = GetItemCount % 2 == 0 ? ((index * 2) - (GetItemCount - 1)) * 55 : (index - (GetItemCount / 2)) * 110;
                AwardIconArray[index].gameObject.SetActive(true);
                AwardIconArray[index].transform.localPosition = new Vector3(x, -190, 0);
                index++;
            }

        }
        IsLevel();
    }

    /// <summary>
    /// nNum goes into the courage panel, with a name and icon chosen by sceneType. Scene types not
    /// listed leave the panel text unchanged.
    /// </summary>
    public void InitUI(int starNum, int nNum, eSceneSegmen sceneType, Dictionary<ushort, ushort> itemMap = null)
    {
        //cout of times
        if (sceneType == eSceneSegmen.eBigBossIDStart)
        {
            m_labCourageNum.text = nNum.ToString();
            m_labCourageName.text = Language.Get("10186");
            m_SptCourage.spriteName = "yqzs";
        }
        else if (sceneType == eSceneSegmen.eGuildBoss)
        {
            m_labCourageNum.text = nNum.ToString();
            m_labCourageName.text = Language.Get("10905");
            m_SptCourage.spriteName = "liveness";

        }
        else if (sceneType == eSceneSegmen.eGuildExplore)
        {
            m_labCourageNum.text = nNum.ToString();
            m_labCourageName.text = Language.Get("10905");
            m_SptCourage.spriteName = "liveness";

        }
        else if (sceneType == eSceneSegmen.eRobIDStart)
        {
            // Rob scenes also show tips. When the current artifact has config, they append its
            // accident power for the artifact level after " +".
            m_showTips.SetActive(true);
            CArtifactInfo cacc = GameConfig.Instance.GetArtifactInfo(CAccountData.Instance.m_ArtifactId);
            if (cacc != null)
            {
                byte level = CAccountData.Instance.GetArtifactLevel(cacc.usID);
                m_labCourageNum.text = nNum.ToString() +" +"+ GameConfig.Instance.GetAccidentPower(level);
            }
            m_labCourageName.text = Language.Get("10853");
            m_SptCourage.spriteName = "sqicon_nl";

        }

        // starNum is a plain count, not a bit mask.
        for (int i = 0; i < starNum; i++)
            StarArray[i].SetActive(true);

        animComp.Play("win2");
        // A null itemMap shows stars only.
        if (itemMap != null)
        {
            int GetItemCount = itemMap.Count;
            int index = 0;
            foreach (KeyValuePair<ushort, ushort> pair in itemMap)
            {
                CItem itemInfo = GameConfig.Instance.GetItemInfo(pair.Key);
                if (itemInfo == null)
                {
                    Debug.LogError(" Item not Find ID: " + pair.Key);
                }
                else
                {
                    AwardIconArray[index].InitICon(itemInfo, true, false, pair.Value);
                    int x = GetItemCount % 2 == 0 ? ((index * 2) - (GetItemCount - 1)) * 55 : (index - (GetItemCount / 2)) * 110;
                    AwardIconArray[index].gameObject.SetActive(true);
                    AwardIconArray[index].transform.localPosition = new Vector3(x, -190, 0);
                    index++;
                }
            }
        }
        IsLevel();
    }
    /// <summary>
    /// Lights the first three stars and lays out the items in the centred row.
    /// </summary>
    public void InitUI(Dictionary<ushort, ushort> GetItemMap)
    {
        for (int i = 0; i < 3; i++)
            StarArray[i].SetActive(true);

        animComp.Play("win2");
        int GetItemCount = GetItemMap.Count;
        int index = 0;
        foreach (KeyValuePair<ushort, ushort> pair in GetItemMap)
        {
            CItem itemInfo = GameConfig.Instance.GetItemInfo(pair.Key);
            if (itemInfo == null)
            {
                Debug.LogError(" Item not Find ID: " + pair.Key);
            }
            else
            {
                AwardIconArray[index].InitICon(itemInfo, true, false, pair.Value);
                int x = GetItemCount % 2 == 0 ? ((index * 2) - (GetItemCount - 1)) * 55 : (index - (GetItemCount / 2)) * 110;
                AwardIconArray[index].gameObject.SetActive(true);
                AwardIconArray[index].transform.localPosition = new Vector3(x, -190, 0);
                index++;
            }
        }
        IsLevel();
    }

    /// <summary>
    /// Stars come from the bits of uiEvaluate across the whole StarArray. The exp, gold and gem
    /// totals fill the reward bar, which is then shown, and items use the centred row.
    /// </summary>
    public void InitUI(CHeroInfo HeroInfo, Dictionary<ushort, ushort> GetItemMap, uint uiExp, uint uiGold, uint uiGem, uint uiEvaluate)
    {
        m_objRewardIcon.SetActive(true);
        lblRank.gameObject.SetActive(false);
        for (int i = 0; i < StarArray.Length; i++)
        {
            if (GameGlobal.BitIsOn(uiEvaluate, (byte)i))
            {
                StarArray[i].SetActive(true);
            }
        }

        animComp.Play("win2");

        expLabel.text = uiExp.ToString();
        goldLabel.text = uiGold.ToString();
        gemLabel.text = uiGem.ToString();

        AwardInfoBar.SetActive(true);
        int GetItemCount = GetItemMap.Count;
        int index = 0;
        foreach (KeyValuePair<ushort, ushort> pair in GetItemMap)
        {
            CItem itemInfo = GameConfig.Instance.GetItemInfo(pair.Key);
            if (itemInfo == null)
            {
                Debug.LogError(" Item not Find ID: " + pair.Key);
            }
            else
            {
                AwardIconArray[index].InitICon(itemInfo, true, false, pair.Value);
                int x = GetItemCount % 2 == 0 ? ((index * 2) - (GetItemCount - 1)) * 55 : (index - (GetItemCount / 2)) * 110;
                AwardIconArray[index].gameObject.SetActive(true);
                AwardIconArray[index].transform.localPosition = new Vector3(x, -190, 0);
                index++;
            }
        }

        IsLevel();        
    }

    /// <summary>
    /// Unlike the map versions, index follows list position and the layout count is the full list
    /// length. An item missing from config therefore leaves its slot empty while the others keep
    /// their places. Each shown icon also gets its BoxCollider enabled.
    /// </summary>
    public void InitUI(CHeroInfo HeroInfo, uint uiExp, uint uiGold,uint uiGem,List<SItemCountInfo>list, uint uiEvaluate)
    {
        m_objRewardIcon.SetActive(true);
        lblRank.gameObject.SetActive(false);
        for (int i = 0; i < StarArray.Length; i++)
        {
            if (GameGlobal.BitIsOn(uiEvaluate, (byte)i))
            {
                StarArray[i].SetActive(true);
            }
        }

        animComp.Play("win2");

        expLabel.text = uiExp.ToString();
        goldLabel.text = uiGold.ToString();
        gemLabel.text = uiGem.ToString();
        AwardInfoBar.SetActive(true);
        if (list != null && list.Count > 0)
        {
            int index = 0;
            int GetItemCount = list.Count;
            index = 0;
            for (; index < list.Count; index++)
            {
                int x = GetItemCount % 2 == 0 ? ((index * 2) - (GetItemCount - 1)) * 55 : (index - (GetItemCount / 2)) * 110;
                CItem itemInfo = GameConfig.Instance.GetItemInfo(list[index].usItemId);
                if (itemInfo == null)
                {
                    Debug.LogError(" Item not Find ID: " + list[index]);
                }
                else
                {

                    AwardIconArray[index].InitICon(itemInfo, true, false, list[index].usCount);
                    AwardIconArray[index].GetComponent<BoxCollider>().enabled = true;
                    AwardIconArray[index].gameObject.SetActive(true);
                    AwardIconArray[index].transform.localPosition = new Vector3(x, -190, 0);
                }
            }
        }
        IsLevel();        
    }

    /// <summary>
    /// Called by the delay set in IsLevel. It switches to the level-up UI state, plays the level-up
    /// if that window exists, then shows the buttons with isLevel true.
    /// </summary>
    public void InitDelay(params object[] obj)
    {
        CUIManager.Instance.UIState = eUIState.eUI_PlayerLevelUP;
        if (PlayerLeveUpWindow.Instance != null)
        {
            PlayerLeveUpWindow.Instance.OnPlayLevelup();
        }
        ShowButton(true);
    }

    /// <summary>
    /// The click sound plays even on repeated clicks. Once flag is set, later calls stop before the
    /// guide reset, camera change and GoHome.
    /// </summary>
    public void Button_OK(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)SceneMusic.CommandButton, false, MusicTag.button);
        if (flag)
        {
            return;
        }
        if (UI_GuideWindow.Instance != null)
        {
            UI_GuideWindow.Instance.Reset();
        }
        GameMain.Instance.cameraState = eCameraState.eCS_Normal;
        CSceneManager.Instance.GoHome();
        flag = true;
    }

    /// <summary>
    /// Gives the same once-only GoHome as Button_OK, without the guide reset or camera change.
    /// </summary>
    void Button_Again(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)SceneMusic.CommandButton, false, MusicTag.button);
        if (flag)
        {
            return;
        }
        CSceneManager.Instance.GoHome();
        flag = true;
    }

    void ClearEvent()
    {
        if (ButtonNextObj != null)
        {
            UIEventListener.Get(ButtonNextObj).onClick = null;
        }
    }

    void ClearReference()
    {
        ButtonNextObj = null;
        Instance = null;
    }

    public AudioSource audioSource;

    public GameObject m_rootMain;
    public GameObject m_pvpObj;

    /// <summary>
    /// The tip background is made 48 pixels taller than the description label and raised above pos
    /// by a two-hundredth of its height. For example, a 52-high label gives a 100-high background
    /// lifted 0.5 above pos.
    /// </summary>
    public void ShowTip(bool show, string name, string des, Vector3 pos)
    {
        if (show)
        {
            //计算 label
            lb_Des.text = des;
            lb_Name.text = name;
            sp_Tip.height = lb_Des.height + 48;
            go_Tip.transform.position = new Vector3(pos.x, pos.y + sp_Tip.height / 200.0f, 0);
            go_Tip.SetActive(true);
        }
        else
        {
            go_Tip.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the Next click handler and drops the static Instance and button reference, so
    /// nothing reaches this destroyed window through them.
    /// </summary>
    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }
}
