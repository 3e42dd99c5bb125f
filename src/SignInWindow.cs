/*
 * Runs the 31-day sign-in reward panel. Awake creates 31 hidden icons and asks the server for the
 * sign-in data; InitUI then fills and shows one day at a time for a given month. RefreshAwardState
 * reads the account's sign-in bit mask: it marks the claimed days and shakes the next icon. The
 * shaking is one TweenRotation shared by all icons, which Update turns on and off so the icon
 * shakes briefly and then pauses. Clicking the next unclaimed day sends the daily sign request.
 */
using UnityEngine;
using System;

public class SignInWindow : RewardActivityBase
{
    public static SignInWindow Instance
    {
        get;
        private set;
    }

    [Header("道具列表")]
    public SignIcon[] AwardIconArray = new SignIcon[31];

    public GameObject CloseButton;

    [Header("道具描述面板")]
    public GameObject SignIconInfoRoot;
    //道具背景
    public UISprite itemInfoBackBackground;
    //道具名字
    public UILabel itemInfoNameLabel;
    //道具描述
    public UILabel itemIntroductionLabel;
    //动画
    public GameObject m_aniSign;
    public UIGrid m_grid;
    /// <summary>
    /// 第几天
    /// </summary>
    public uint cacheDay;
    /// <summary>
    /// 第几个月
    /// </summary>
    uint cacheMonth;
    /// <summary>
    /// The single shake tween. Only one icon can shake at a time, because starting a shake on
    /// another icon reuses this component.
    /// </summary>
    TweenRotation tp;
    float startTime;
    float stopTime;
    /// <summary>
    /// Rotation the shaking icon had before the shake, restored at every pause and stop.
    /// </summary>
    Vector3 pos;
    /// <summary>
    /// Swing of ±11 degrees around the resting z angle, one sweep every 0.14 s.
    /// </summary>
    float fSwing = 11;
    float fTime = 0.14f;
    /// <summary>
    /// Pause length between shakes; fRemainTime is how long each shake lasts.
    /// </summary>
    public float fInterval = 0.4f;
    public float fRemainTime = 0.28f;

    void Awake()
    {

        Instance = this;

        GameObject SignAwardPrefab = Resources.Load("SignIcon") as GameObject;

        // Creates exactly 31 icons with m_Index 0 to 30, matching the 1-to-31 day index used in
        // InitUI.
        for (int i = 0; i < 31; i++)
        {
            //生成 签到Item 到父容器
            GameObject go = Instantiate(SignAwardPrefab) as GameObject;
            MGUtility.Attach(m_grid.gameObject, go);
            AwardIconArray[i] = go.GetComponent<SignIcon>();
            go.GetComponent<SignIcon>().m_Index = i;
        }

        InitData();
        UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;
    }

    /// <summary>
    /// 摇动
    /// </summary>
    /// <param name="go"></param>
    /// <param name="shake"></param>
    public void Shake(GameObject go, bool shake)
    {
        // Stopping destroys the tween right away and puts the icon back at the stored rotation, so
        // the next shake adds a fresh tween.
        if (!shake)
        {
            if (tp != null)
            {
                DestroyImmediate(tp);
            }
            go.transform.localEulerAngles = pos;
            return;
        }

        if (tp == null)
        {
            tp = go.AddComponent<TweenRotation>();
        }

        // The current angles become the rest pose. Calling this again while the icon is tilted
        // takes the tilted angle as the new rest.
        pos = go.transform.localEulerAngles;


        tp.from = new Vector3(pos.x, pos.y, pos.z - fSwing);
        tp.to = new Vector3(pos.x, pos.y, pos.z + fSwing);
        tp.duration = fTime;

        tp.style = UITweener.Style.Loop;
        startTime = Time.time;
    }


    void Update()
    {
        if (tp == null)
        {
            return;
        }
        // Zero marks a timer as idle. With the defaults, an icon shakes for 0.28 s, rests for 0.4
        // s and starts again, a 0.68 s cycle.
        if (startTime != 0 && Time.time - startTime >= fRemainTime)
        {
            tp.enabled = false;
            tp.transform.localEulerAngles = pos;
            stopTime = Time.time;
            startTime = 0;
        }

        if (stopTime != 0 && Time.time - stopTime >= fInterval)
        {
            tp.enabled = true;
            stopTime = 0;
            startTime = Time.time;
        }
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
    }

    //初始化数据
    void InitData()
    {
        // Every icon is hidden until InitUI fills its day.
        for (int i = 0; i < AwardIconArray.Length; i++)
        {
            AwardIconArray[i].gameObject.SetActive(false);
        }

        CMsgPacket sendMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ENTER_SIGN);
        sendMsg.SendMsgToServer();
    }

    /// <summary>
    /// 初始化 签到UI
    /// 这里面的index  1-31
    /// </summary>
    /// <param name="month">月份</param>
    /// <param name="index">下标</param>
    public void InitUI(uint month, byte index)
    {
        cacheMonth = month;
        //数据异常判断
        if (Single<GameConfig>.Instance.m_siginDataMap == null)
        {
            Debug.LogError(" sigin Data Load Error");
            return;
        }
        if (!Single<GameConfig>.Instance.m_siginDataMap.ContainsKey((byte)month))
        {
            Debug.LogError(" sigin Data Load Error month " + month);
            return;
        }

        if (index > Single<GameConfig>.Instance.m_siginDataMap[(byte)month].dataList.Count)
        {
            Debug.LogError(" sigin Data Load Error");
            return;
        }
        var itemInfo = Single<GameConfig>.Instance.m_siginDataMap[(byte)month].dataList[index - 1].rewardItem;
        CItem cItem = Single<GameConfig>.Instance.GetItemInfo(itemInfo.usItemId);
        if (cItem == null)
        {
            Debug.LogError(" On Load sigin rewardItem Error ID: " + itemInfo.usItemId);
            return;
        }

        // The item is assigned before InitUI, which reads it.
        AwardIconArray[index - 1].item = cItem;
        AwardIconArray[index - 1].InitUI(itemInfo.usCount,
            Single<GameConfig>.Instance.m_siginDataMap[(byte)month].dataList[index - 1].vipLevel);
        AwardIconArray[index - 1].gameObject.SetActive(true);
    }

    /// <summary>
    /// 刷新奖品领取状态根据签到状态
    /// </summary>
    public void RefreshAwardState()
    {
        // Claimed days are counted as set bits, and days are claimed in order, so icons 0 to
        // count-1 are marked. For example, 5 set bits mark icons 0 to 4, and icon 5 is the one
        // that shakes when today's bit is clear.
        uint count = GameGlobal.BitOnCount(Single<CAccountData>.Instance.uiSignInfo);

        for (byte i = 0; i < count; i++)
        {
            AwardIconArray[i].GetAward(true);
        }
        if (!GameGlobal.BitIsOn(Single<CAccountData>.Instance.uiSignInfo, (ushort)cacheDay))
        {
            Shake(AwardIconArray[count].itemSprite.gameObject, true);
        }
        m_grid.Reposition();
    }

    /// <summary>
    /// 更改描述panel的名字和描述信息
    /// </summary>
    /// <param name="itemInfo"></param>
    /// <param name="obj"></param>
    public void OnShowSelectItemInfo(CItem itemInfo, GameObject obj, bool activeFlag)
    {
        if (itemInfo == null)
        {
            return;
        }
        SignIconInfoRoot.SetActive(activeFlag);
        if (SignIconInfoRoot.activeInHierarchy)
        {
            itemInfoNameLabel.text = StringX.GetStringX(itemInfo.sName);
            itemIntroductionLabel.text = StringX.GetStringX(itemInfo.sIntroduction);
            // The panel is 48 units taller than the description label and is raised by half its
            // height in world units, at a scale of 100 per unit. For example, a 100-high label
            // gives a 148-high panel that sits 0.74 above the icon.
            itemInfoBackBackground.height = itemIntroductionLabel.height + 48;
            itemInfoBackBackground.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y + itemInfoBackBackground.height / 200f, 0);
        }
    }

    /// <summary>
    /// 选择 物品 时判断 领取签到奖励
    /// </summary>
    /// <param name="item"></param>
    /// <param name="obj"></param>
    public void OnSelectItem(CItem item, GameObject obj)
    {
        int index = obj.GetComponent<SignIcon>().m_Index;

        // A claim is refused once today's bit is set.
        if (GameGlobal.BitIsOn(Single<CAccountData>.Instance.uiSignInfo, (ushort)(byte)cacheDay))
        {
            //已经领取的就 直接RT
            return;
        }

        uint sginCount = GameGlobal.BitOnCount(Single<CAccountData>.Instance.uiSignInfo);

        //数据异常判断
        if (index > Single<GameConfig>.Instance.m_siginDataMap[(byte)cacheMonth].dataList.Count - 1)
        {
            return;
        }

        // Only the next day in sequence can be claimed. With 3 days signed, only the icon at index
        // 3 sends the request.
        if (index == (int)sginCount)
        {
            CMsgPacket sendMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_DAILY_SIGN);
            sendMsg.SendMsgToServer();
        }
    }

    //刷新玩家货币
    public void RefreshPlayerInfo()
    {
        HomeWindow.Instance.RefreshPlayerInfo();
    }

    /// <summary>
    /// 关闭按钮事件
    /// </summary>
    /// <param name="obj"></param>
    void OnCloseButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
    }

    #region 释放引用根据GC原理 释放方法
    /// <summary>
    /// 清空事件委托
    /// </summary>
    void ClearEvent()
    {
        UIEventListener.Get(CloseButton).onClick = null;
    }

    /// <summary>
    /// 清空 引用类型
    /// </summary>
    void ClearReference()
    {
        // The array is cleared and dropped on destroy, so no method that reads AwardIconArray may
        // run after that.
        Array.Clear(AwardIconArray, 0, AwardIconArray.Length);
        AwardIconArray = null;
    }

    /// <summary>
    /// OnDestroy 会在切换场景的时候再调用一次 卸载数据会报空错误信息
    /// 调用 释放引用方法
    /// </summary>
    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }
    #endregion

}
