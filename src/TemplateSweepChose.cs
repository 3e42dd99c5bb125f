/*
 * Runs a sweep-choice window in three steps. Awake finds the child widgets by path and wires their
 * click handlers. SetSweepChose must then be called with a cost type and a scene. The one-run and
 * five-run buttons call BattleSweep, which checks energy, tries left and the ticket or gem balance
 * before sending a sweep request to the server. The selected scene is state shared by
 * SetSweepChose and BattleSweep. With SweepType.none, a tip panel with cancel and pay buttons is
 * shown instead of the sweep buttons.
 */
using UnityEngine;
using System;

public class TemplateSweepChose : BaseWindow
{

    /// <summary>
    /// Assigned in Awake so that other code can reach the window that is open.
    /// </summary>
    public static TemplateSweepChose Instance;		//唯一实例

    private GameObject m_objCloseBtn;//关闭按钮
    private GameObject m_objFiveSweep;//5扫荡
    private GameObject m_objOneSweep;//1扫荡

    private UISprite m_sprOneIcon;
    private UISprite m_sprFiveIcon;

    private UILabel m_labOneNum;
    private UILabel m_labFiveNum;

    private UILabel m_labSweepCount;

    //选择了什么关卡
    private CChapterInfo.CMapPoint.CScene selectScene;
    /// <summary>
    /// This id is what goes into the request packet, while selectScene.usID is used for the
    /// play-count lookups.
    /// </summary>
    private ushort selectSceneId;



    /// <summary>
    /// Stored by SetSweepChose. BattleSweep uses it to choose which balance to check and sends it
    /// as the first byte of the request.
    /// </summary>
    public SweepType mytype;

    private GameObject m_obj;
    private GameObject m_btnCancel;
    private GameObject m_btnPay;
    private GameObject m_rootTip;
    private GameObject m_rootSweep;


    void Awake(){
		base.Awake(false);
		Instance = this;
		m_obj = base.gameObject;

        m_objCloseBtn = MGUtility.GetObj(m_obj, "Backdrop/UIStretch/TopCloseButton");
        m_objFiveSweep = MGUtility.GetObj(m_obj, "Backdrop/UIStretch/root_Sweep/SweepFive");
        m_objOneSweep = MGUtility.GetObj(m_obj, "Backdrop/UIStretch/root_Sweep/SweepOne");

        m_sprFiveIcon = MGUtility.GetCompt<UISprite>(m_objFiveSweep,"Icon");
        m_sprOneIcon = MGUtility.GetCompt<UISprite>(m_objOneSweep,"Icon");
       
        m_labFiveNum = MGUtility.GetCompt<UILabel>(m_objFiveSweep, "Icon/Label");
        m_labOneNum = MGUtility.GetCompt<UILabel>(m_objOneSweep, "Icon/Label");

        m_labSweepCount = MGUtility.GetCompt<UILabel>(m_objFiveSweep, "Label");

        UILabel time = MGUtility.GetCompt<UILabel>(gameObject, "Backdrop/UIStretch/root_Tip/lb_Tip");

        // The tip text is built from a localized format string filled with the VIP level constant.
        time.text = string.Format(Language.Get("20197"),GameGlobal.SweepOneStarVIPLv);

        m_btnCancel = MGUtility.GetObj(gameObject, "Backdrop/UIStretch/root_Tip/btn_Cancel");
        m_btnPay= MGUtility.GetObj(gameObject, "Backdrop/UIStretch/root_Tip/btn_Pay");
        m_rootTip = MGUtility.GetObj(gameObject, "Backdrop/UIStretch/root_Tip");
        m_rootSweep = MGUtility.GetObj(gameObject, "Backdrop/UIStretch/root_Sweep");
        
        UIEventListener.Get(m_btnPay).onClick = (GameObject go) => { LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button); };

        UIEventListener.Get(m_btnCancel).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            Destroy(gameObject);
        };

        UIEventListener.Get(m_btnPay).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

            // The pay state is set only while the home window exists. LoadPayView is called only
            // if a pay window instance exists after the state change.
            if (null != HomeWindow.Instance)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Pay;
                if(null != PayWindow.Instance)
                {
                    PayWindow.Instance.LoadPayView();
                }
            }
        };

        // These buttons request five runs or one run. BattleSweep may lower five to the number of
        // tries left.
        UIEventListener.Get(m_objFiveSweep).onClick = (GameObject obj) =>
        {
            BattleSweep(5);
        };
        UIEventListener.Get(m_objOneSweep).onClick = (GameObject obj) =>
        {
            BattleSweep(1);
        };
        UIEventListener.Get(m_objCloseBtn).onClick = (GameObject obj) =>
        {
            Destroy(gameObject);
        };
	}

    /// <summary>
    /// Destroys the window, the same as the close and cancel buttons do.
    /// </summary>
    public void HideSweepWindow()
    {
        Destroy(this.gameObject);
    }

    //设置扫荡关卡数和扫荡消耗
    public void SetSweepChose(SweepType type,int combatCount, CChapterInfo.CMapPoint.CScene seleScene, ushort seleSceneId)
    {
        // With none, the method returns before storing the scene, so selectScene and mytype keep
        // whatever an earlier call set.
        if (SweepType.none == type)
        {
            m_rootTip.SetActive(true);
            m_rootSweep.SetActive(false);
            return;
        }
        else
        {
            m_rootTip.SetActive(false);
            m_rootSweep.SetActive(true);
        }
        

        selectScene = seleScene;
        selectSceneId = seleSceneId;

        // Tries left are the scene's allowed count minus the plays recorded for its id. For
        // example, 10 allowed and 7 played gives 3.
        byte surplusCount = (byte)(selectScene.btCount - Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID));
       

        // The label is capped at five. With 3 tries left it shows 3, and with 8 left it shows 5.
        m_labSweepCount.text = (surplusCount >= 5) ? string.Format(Language.Get("20198"), 5) : string.Format(Language.Get("20198"), surplusCount);

        // The atlas prefab is loaded on each call, and both icons use its UIAtlas component.
        GameObject atlasTemplate = Resources.Load(@"Prefab/UIAtlas") as GameObject;

        mytype = type;

        switch (type)
        {
            case SweepType.Ticket:

                m_sprFiveIcon.atlas = atlasTemplate.GetComponent<UIAtlas>();
                m_sprFiveIcon.spriteName = "sdj";
                m_sprOneIcon.atlas = atlasTemplate.GetComponent<UIAtlas>();
                m_sprOneIcon.spriteName = "sdj";
                
                
                // The five-run label shows the combatCount passed in by the caller, and the
                // one-run label is fixed at 1. The Diamonds case below sets the same values with a
                // different sprite.
                m_labFiveNum.text = (combatCount * 1).ToString();
                m_labOneNum.text = "1";
                break;
            case SweepType.Diamonds:
              
                m_sprFiveIcon.atlas = atlasTemplate.GetComponent<UIAtlas>();
                m_sprFiveIcon.spriteName = "gem";
                m_sprOneIcon.atlas = atlasTemplate.GetComponent<UIAtlas>();
                m_sprOneIcon.spriteName = "gem";
                
                
                m_labFiveNum.text = (combatCount * 1).ToString();
                m_labOneNum.text = "1";
               
                break;
        }
    }

    //发送扫荡的信息
    void BattleSweep(int combatCount)
    {

        // Energy is checked against the requested count limited to tries left. For
        // example, 6 energy per run × 5 requested with only 2 tries left needs 12.
        if (Single<CAccountData>.Instance.m_usActivityValue < selectScene.usActivity*Math.Min(combatCount, selectScene.btCount - Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID)))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Energy;
            return;
        }
        // When plays equal the allowed count, a message is shown and nothing is sent.
        if (Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID) == selectScene.btCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (null != MessageWindow.Instance)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(sLocalStrID.eLS_ectypeInfoPlayedOut));
            }
            return;
        }
        // The requested count is clamped to the tries left. For example, asking for 5 with 2 left
        // sends 2.
        if (selectScene.btCount - Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID) < combatCount)
        {
            combatCount = (byte)(selectScene.btCount - Single<CAccountData>.Instance.GetEctypePlayCount(selectScene.usID));
           
        }
        // Tickets are checked against the count of item 102 at one per run. For example, 3 runs
        // need at least 3 of that item.
        if (mytype == SweepType.Ticket && Single<CAccountData>.Instance.ItemCount(102) < combatCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (null != MessageWindow.Instance)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1421));
            }
            return;
        }
        // Diamond sweeps compare the gem balance in the coin array against the run count.
        if (mytype == SweepType.Diamonds && Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < combatCount)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (null != MessageWindow.Instance)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("20163"));
            }
            return;
        }
        // The scene's gift id must exist in the config before the lottery is triggered. Otherwise
        // the error is logged and no request is sent.
        if (!Single<GameConfig>.Instance.m_CGiftInfos.ContainsKey(selectScene.usGiftID))
        {
            Debug.LogError("GiftInfo is empty:" + selectScene.usGiftID);
            return;
        }

        uint g = 0;
        // SetTriggerCount fills g through its out parameter. The request carries g cast to a byte.
        Single<CLottery>.Instance.SetTriggerCount((byte)combatCount, selectScene.usGiftID, out g);


        Debug.Log(mytype);
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The fields are pushed in this order: sweep type as a byte, scene id as u16, run count as
        // a byte, g as a byte, then the gift id as u16.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_BM_REQ_SWEEP_ECTYPE);
        msg.SetMsgExtra(1);
        msg.PushU8((byte)mytype);
        msg.PushU16(selectSceneId);
        msg.PushU8((byte)combatCount);
        msg.PushU8((byte)g);
        msg.PushU16(selectScene.usGiftID);

        msg.SendMsgToServer();
	}
}
