/*
 * Runs the month-card lottery wheel: items from the first entry of the shared month-card table are
 * laid out around a circle, and a pointer spins to the drawn item. Send requests the table when it
 * is empty, and otherwise builds the UI. The button then either goes to the task that unlocks the
 * draw, sends a draw request, or reports that the draw was already used. RefreshDraw receives the
 * drawn item, locks the window's clicks and sets the spin parameters. Update then animates a
 * constant-speed phase followed by a deceleration phase, and the item is granted and clicks
 * unlocked only when the pointer stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class Activity_MonthCard : RewardActivityBase 
{
    public static Activity_MonthCard Instance;

    UILabel m_lbEndTime;
    UILabel m_lbDes;
    GameObject m_goCircle;
    GameObject m_btnGoTo;
    UILabel m_lbState;
    UILabel m_lbCount;
    GameObject m_goRoot;

    CTaskBase m_TaskInfo;
    eTaskState m_State;
    CLimitAchievement m_Info;

    float m_fEndRot;
    float m_fSpeed;
    bool m_bStartDraw;
    bool m_bSecondDraw;
    float m_fStartTime;
    float m_fSecondTime;
    float m_fAcceleration;
    /// <summary>
    /// Maps each item ID to the angle, in degrees, of its slot on the wheel, counted from the first
    /// slot. CreateCell fills it and RefreshDraw reads it.
    /// </summary>
    Dictionary<ushort, Vector3> m_DegreeDic = new Dictionary<ushort, Vector3>();
    float m_fDefaultTime1 = 2f;
    float m_fDefaultTime2 = 1f;
    CBonus m_GetBonus;
    ushort m_usGetItemID;
    ushort m_usGetItemCount;
    float m_LastPos;
    public int tryIndex;

    void Awake()
    {
        Instance = this;
        m_goCircle = MGUtility.GetObj(gameObject, "StretchX/Texture/Pointer");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Des");
        m_lbEndTime = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_EndTime");
        m_btnGoTo = MGUtility.GetObj(gameObject, "StretchX/btn_GoTo");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/btn_GoTo/lb_State");
        m_lbCount = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Count");
        m_goRoot = MGUtility.GetObj(gameObject, "StretchX/Texture/itemRoot");

        UIEventListener.Get(m_btnGoTo).onClick = OnBtnClick;
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.MonthCardDic.Count == 0)
        {
            CMsgPacket kMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_MONTHCARD_LOTTERY_INFO);
            kMsg.SendMsgToServer();
        }
        else
        {
            SetUI();
        }
    }

    void SetUI()
    {
        CreateCell();

        // Only the first table entry is used, because the loop breaks after one pass.
        foreach (KeyValuePair<ushort, CLimitAchievement> kPair in Single<RewardActivityAll>.Instance.MonthCardDic)
        {
            m_Info = kPair.Value;
            m_TaskInfo = Single<RewardActivityAll>.Instance.ConvertToTaskBase(m_Info);
            uint cur = 0;
            uint max = 0;
            m_State = MGUtility.GetBonusState(m_TaskInfo, ref cur, ref max, eRewardActivityType.eBET_MonthCardLottery, m_Info.usIndex);

            m_lbDes.text = kPair.Value.strContext;
            m_lbEndTime.text = Single<ActivityUtility>.Instance.GetEndTime(false, kPair.Value.uiStartTime, kPair.Value.btLastDay).ToString("yyyy-MM-dd HH:mm:ss");
            m_lbState.text = m_State == eTaskState.CanNotGet ? Language.Get("BUY_MONTH_CARD") : Language.Get("DRAW_ONCE");
            m_lbCount.text = Language.Get("10842") + cur;
            m_lbCount.gameObject.SetActive(!(m_State == eTaskState.CanNotGet));
            break;
        }
        // The pointer returns to its starting angle on every refresh, including just before a spin
        // starts.
        m_goCircle.transform.localEulerAngles = Vector3.zero;
    }



    void CreateCell()
    {
        // Cells are built only once: an existing child under the root, or an empty table, skips
        // the whole method.
        if (m_goRoot.transform.childCount != 0 || Single<RewardActivityAll>.Instance.MonthCardDic.Count == 0)
        {
            return;
        }
        GameObject kItemRes = Resources.Load("AwardIcon") as GameObject;
        foreach (KeyValuePair<ushort, CLimitAchievement> kPair in Single<RewardActivityAll>.Instance.MonthCardDic)
        {
            int iCount = 0;
            // Slots are spaced evenly, so with 8 items the spacing is 45 degrees and the third
            // slot sits at 90.
            float fOffset = (360f / kPair.Value.GetItemMap.Count);
            foreach (KeyValuePair<ushort, ushort> kPair1 in kPair.Value.GetItemMap)
            {
                
                GameObject kItem = new GameObject();
                GameObject kChild = GameObject.Instantiate(kItemRes) as GameObject;
                MGUtility.Attach(m_goRoot, kItem);
                // Both branches rotate the slot by the negative of its angle modulo 360: 90 gives
                // -90, and 270 gives 360 - 270 = 90, which is -270 turned by a full circle.
                Vector3 kOffset = new Vector3(0, 0, fOffset * iCount > 180 ? 360 - fOffset * iCount : -(fOffset * iCount));
                kItem.transform.localEulerAngles = kOffset;
                kChild.transform.parent = kItem.transform;
                kChild.transform.localScale = Vector3.one * 0.5f;
                kChild.transform.localPosition = new Vector3(0, 140, 0);
                kChild.transform.eulerAngles = Vector3.zero;
                // iCount is advanced before the item lookup. A slot whose item info is missing
                // therefore still takes its place on the wheel, and the recorded angle uses iCount
                // - 1.
                iCount++;

                CItem kItemInfo = Single<GameConfig>.Instance.GetItemInfo(kPair1.Key);
                if (kItemInfo == null)
                {
                    continue;
                }
                kChild.GetComponent<AwardIcon>().InitICon(kItemInfo, false, false, (uint)kPair1.Value);
                if (m_DegreeDic.ContainsKey(kPair1.Key))
                {
                    // A repeated item ID keeps the angle of its first slot, and only the error is
                    // logged.
                    Debug.LogError("月卡奖励里面有重复物品");
                }
                else
                {
                    m_DegreeDic.Add(kPair1.Key, new Vector3(0, 0, fOffset * (iCount - 1)));
                }
            }
            break;
        }
    }

    void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        switch (m_State)
        {
            case eTaskState.AlreadyGet:
                MGUtility.Message(Language.Get("1280"));
                break;
            case eTaskState.CanNotGet:
                Single<TaskUtility>.Instance.GoTo(m_TaskInfo, true);
                break;
            case eTaskState.CanGet:
                CMsgPacket kMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_MONTHCARD_LOTTERY_BONUS);
                kMsg.PushU16(m_Info.usIndex);
                kMsg.SendMsgToServer();
                break;
        }
    }

    void Update()
    {
        if (m_bStartDraw)
        {
            // Phase one turns the pointer clockwise at a constant speed. It ends once the pointer
            // has travelled m_fEndRot - 360 degrees, which takes m_fDefaultTime1 seconds.
            float currentRod = (Time.time - m_fStartTime) * m_fSpeed * -1;
            m_goCircle.transform.localEulerAngles = new Vector3(0, 0, currentRod);
            if (-currentRod >= m_fEndRot - 360)
            {
                m_bStartDraw = false;
                m_bSecondDraw = true;
                m_fSecondTime = Time.time;
                return;
            }
        }

        if (m_bSecondDraw)
        {
            float fTime = Time.time - m_fSecondTime;
            // Phase two slows down evenly from the phase-one speed. With the acceleration chosen
            // in RefreshDraw the position peaks at exactly 360 degrees, so the total turn is
            // m_fEndRot.
            float fCurPos = m_fSpeed * fTime + m_fAcceleration * Mathf.Pow(fTime, 2) / 2;
            m_goCircle.transform.localEulerAngles = new Vector3(0, 0, -(m_fEndRot - 360 + fCurPos));
            // Past the peak the quadratic starts to fall, so a position smaller than the previous
            // frame's means the pointer has stopped. Only then is the item added and clicking
            // allowed again.
            if (m_LastPos > fCurPos)
            {
                m_bSecondDraw = false;
                Single<CAccountData>.Instance.AddItem(m_usGetItemID, m_usGetItemCount, true, true);
                Single<CAccountData>.Instance.PopUpAddItemMsg();
                RewardActivityWindow.Instance.m_bCanClick = true;
            }
            m_LastPos = fCurPos;
        }
    }


    public void RefreshDraw(ushort ItemID, ushort ItemCoutn)
    {
        // Clicks stay locked from here until the spin ends or the item is granted directly.
        RewardActivityWindow.Instance.m_bCanClick = false;
        m_usGetItemID = ItemID;
        m_usGetItemCount = ItemCoutn;
        SetUI();
        // If the item has no recorded angle, no spin starts and the item is granted at once.
        if (m_DegreeDic.ContainsKey(m_usGetItemID))
        {
            // The target is the slot angle plus five full turns. For a slot at 90 the end is 1890
            // and the speed is (1890 - 360) / 2 = 765 degrees per second. The acceleration is
            // -765² / 720 ≈ -812.8, so phase two lasts about 0.94 s, covers 360 degrees and lands
            // on -1890, the same as -90.
            m_fEndRot = m_DegreeDic[m_usGetItemID].z + 1800;
            m_fSpeed = (m_fEndRot - 360) / m_fDefaultTime1;
            m_fAcceleration = -Mathf.Pow(m_fSpeed, 2) / (360 * 2);
            m_fStartTime = Time.time;
            m_bStartDraw = true;
            m_LastPos = 0;
        }
        else
        {
            Single<CAccountData>.Instance.AddItem(m_usGetItemID, m_usGetItemCount, true, true);
            Single<CAccountData>.Instance.PopUpAddItemMsg();
            RewardActivityWindow.Instance.m_bCanClick = true;
        }
    }

}
