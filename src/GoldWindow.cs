/*
 * Shows the first sub-level of the shared GoldDataManage data (recommended force, introduction,
 * remaining challenge count and reward icons) and starts that level on request. OnEnable runs Init
 * to fill the labels and build the reward icons, and OnDisable destroys those icons. The start
 * button either shows a no-attempts message or calls OnStartGameButtonEvent. That method asks
 * GameConfig to compare force and passes Enter as the callback that sends the start request with
 * the chosen scene id.
 */
using UnityEngine;

using System.Collections.Generic;

public class GoldWindow : BaseWindow
{
    public static GoldWindow Instance;

    public UILabel lblTitle;
    public GameObject _closeBtn;
    public GameObject _startBtn;              //开始游戏

    public UILabel _comatLabel;
    public UILabel _capacityLabel;
    public UILabel _timesLabel;
    public UILabel _tipsLabel;

    public GameObject _awardItemPrefab;        //奖励预设
    public UIGrid _awardRoot;                    //奖励父物体

    /// <summary>
    /// Set by Init from the counts read at that time and read by the start button handler, so it
    /// reflects the last time the window was enabled.
    /// </summary>
    bool isNotTiems = false;                   //是否没有次数了
    /// <summary>
    /// Stays 0 until Init succeeds, and OnStartGameButtonEvent refuses to start while it is 0.
    /// </summary>
    ushort selectSceneId = 0;                  //关卡ID

    void Awake()
    {
        if (lblTitle != null)
        {
            lblTitle.text = StringX.GetStringX(lblTitle.text);
        }
        Instance = this;
        base.Awake(false);
        BtnEvent();
    }

    void OnEnable()
    {
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }
        Init();
    }

    void OnDisable()
    {
        // Destroys the icons CreatorAward parented under the grid, inactive ones included, so the
        // next OnEnable does not add a second set beside the old one.
        CapacityAwardIcon[] cai = _awardRoot.GetComponentsInChildren<CapacityAwardIcon>(true);
        for (int i = 0; i < cai.Length; i++)
        {
            Destroy(cai[i].gameObject);
        }
    }

    void Init()
    {
        GoldData data = GoldDataManage.Instance.m_GoldData;
        if (data == null)
        {
            Debug.LogError("data == null");
            return;
        }
        if (data.NestGoldLevelList == null)
        {
            Debug.LogError("data.NestGoldLevelList == null");
            return;
        }
        // Only the first sub-level is used, so NestGoldLevelList needs at least one entry here.
        selectSceneId = data.NestGoldLevelList[0].ID;
        _comatLabel.text = "" + data.NestGoldLevelList[0].Force;
        _capacityLabel.text = "0";
        _tipsLabel.text = StringX.GetStringX(data.NestGoldLevelList[0].Introduction);
        ushort Count = Single<CAccountData>.Instance.GetEctypePlayCount(11600, false);
        // Both operands are ushort and are promoted to int, so the difference can drop below zero
        // instead of wrapping. For example, 5 allowed and 2 played gives 3, so attempts remain.
        if (data.ScenePayerCount - Count > 0)
        {
            isNotTiems = false;
            _timesLabel.text = "" + (data.ScenePayerCount - Count);
        }
        else
        {
            isNotTiems = true;
            _timesLabel.text = "0";
        }

        // Replaces the label with remaining over total, e.g. "3/5" for the example above.
        _timesLabel.text = data.ScenePayerCount - Count + "/" + data.ScenePayerCount;

        CreatorAward(data.NestGoldLevelList[0].Rewards);
    }

    void BtnEvent()
    {
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        // Closing also reopens HomeWindow's action lock root when the home window exists.
        UIEventListener.Get(_closeBtn).onClick = (go) =>
        {
            gameObject.SetActive(false);
            if (HomeWindow.Instance != null)
            {
                HomeWindow.Instance.OpenActionLockRoot();
            }
        };
        UIEventListener.Get(_startBtn).onClick = (go) =>
        {
            if (isNotTiems)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.PopupMessage("没有挑战次数了！");
                }
            }
            else
            {
                OnStartGameButtonEvent(null);
            }
        };
    }

    /// <summary>
    /// 战斗关卡
    /// </summary>
    public override void OnStartGameButtonEvent(GameObject obj)
    {
        if (selectSceneId == 0)
        {
            Debug.LogError("selectSceneId == " + selectSceneId);
            return;
        }
        // The boss monster id of the first sub-level is stored on CUIManager before the force
        // check, so it is in place before Enter can run.
        Single<CUIManager>.Instance.m_uiBossMonsterId = GoldDataManage.Instance.m_GoldData.NestGoldLevelList[0].uiMosterId;
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Enter is handed over as the callback, so the start request is sent only when
        // ComparisonForce invokes it.
        Single<GameConfig>.Instance.ComparisonForce(selectSceneId, GoldDataManage.Instance.m_GoldData.NestGoldLevelList[0].Force, Enter);
    }

    void Enter()
    {
        CMsgPacket msgPacket = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN);
        // The parent's scene type travels as the message extra, and the selected sub-level id
        // follows as a 16-bit value.
        msgPacket.SetMsgExtra(GoldDataManage.Instance.m_GoldData.btSceneType);
        msgPacket.PushU16(selectSceneId);
        msgPacket.SendMsgToServer(true, 10f, null);
    }

    /// <summary>
    /// 创建奖励展示
    /// </summary>
    void CreatorAward(List<ushort> Rewards)
    {
        for (int i = 0; i < Rewards.Count; i++)
        {
            CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(Rewards[i]);
            if (itemInfo == null)
            {
                Debug.LogError("ItemID == " + Rewards[i]);
                // Stops at the first unknown item id, so rewards later in the list are not
                // created.
                return;
            }
            GameObject awardGameObj = Instantiate(_awardItemPrefab) as GameObject;
            CapacityAwardIcon cai = awardGameObj.GetComponent<CapacityAwardIcon>();
            cai.SetInfo(itemInfo);
            // Position and scale are reset after parenting so each icon starts at the grid origin
            // with unit scale before Reposition lays the icons out.
            awardGameObj.transform.parent = _awardRoot.transform;
            awardGameObj.transform.localPosition = Vector3.zero;
            awardGameObj.transform.localScale = Vector3.one;
        }


        _awardRoot.repositionNow = true;
        _awardRoot.Reposition();
    }
}
