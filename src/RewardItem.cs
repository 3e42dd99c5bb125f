/*
 * Fills one reward row from a level bonus, a VIP bonus or a limited achievement, each through its
 * own InitRewardItem overload. All three show the reward through SetAward and the button state
 * through SetState. The stored info object later tells OnBtnGetClick which claim request to send.
 * Level and VIP rows derive their state from the account's claimed flag and level, while
 * achievement rows use MGUtility.GetBonusState.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 等级礼包、VIP礼包和限时成就共用的奖励行：条件、奖励图标和领取按钮
/// </summary>
public class RewardItem : MonoBehaviour
{
    public UILabel m_lbDesc;
    public AwardIcon[] m_IconArray;
    public GameObject m_btnGet;
    public UILabel m_lbBtn;
    /// <summary>
    /// 已领取标记
    /// </summary>
    public GameObject m_goAlreadyGet;

    /// <summary>
    /// 等级/VIP礼包的序号
    /// </summary>
    public byte levelBonusIndex;
    /// <summary>
    /// 等级礼包的页签：0 已达到等级，1 未达到
    /// </summary>
    public byte levelBonusType;
    /// <summary>
    /// get means claimed, canGet means claimable, and need means not yet reached; only canGet lets
    /// the button send a request.
    /// </summary>
    public eActivityButtonState m_State;

    private CLevelBonus m_LevelInfo;
    private CVIPBonus m_VipInfo;
    private CLimitAchievement m_AchievementInfo;
    /// <summary>
    /// The next free slot in m_IconArray while SetAward runs; SetIcon advances it.
    /// </summary>
    private int m_IconIndex;

    void Awake()
    {
        UIEventListener.Get(m_btnGet).onClick = OnBtnGetClick;
    }

    public void InitRewardItem(CLevelBonus info)
    {
        m_LevelInfo = info;
        levelBonusIndex = info.ucIndex;
        // Example: at account level 30, an entry needing level 25 gets 0 and one needing level 40
        // gets 1.
        levelBonusType = (byte)(Single<CAccountData>.Instance.m_ucLevel >= info.ucNeedLevel ? 0 : 1);
        m_lbDesc.text = string.Format("LV.{0}", info.ucNeedLevel);
        SetAward(info);
        SetLevelBtnGetState();
    }

    public void InitRewardItem(CVIPBonus info)
    {
        m_VipInfo = info;
        levelBonusIndex = info.ucIndex;
        m_lbDesc.text = string.Format("VIP{0}", info.ucNeedLevel);
        SetAward(info);
        setVIPBtnGetState();
    }

    public void InitRewardItem(CLimitAchievement info)
    {
        m_AchievementInfo = info;
        m_lbDesc.text = StringX.GetStringX(info.strContext);
        SetAward(info);
        uint cur = 0;
        uint max = 0;
        eTaskState state = MGUtility.GetBonusState(Single<RewardActivityAll>.Instance.ConvertToTaskBase(info), ref cur, ref max, eRewardActivityType.eRAT_LimitAchievement, info.usIndex);
        // AlreadyGet maps to get, CanGet maps to canGet, and every other task state maps to need.
        SetState(state == eTaskState.AlreadyGet ? eActivityButtonState.get : (state == eTaskState.CanGet ? eActivityButtonState.canGet : eActivityButtonState.need));
    }

    /// <summary>
    /// 已领取、等级达到可领取、尚未达到
    /// </summary>
    public void SetLevelBtnGetState()
    {
        // The claimed flag is checked first, so a claimed entry shows get even when the level is
        // high enough.
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Level, m_LevelInfo.ucIndex))
        {
            SetState(eActivityButtonState.get);
        }
        else
        {
            SetState(Single<CAccountData>.Instance.m_ucLevel >= m_LevelInfo.ucNeedLevel ? eActivityButtonState.canGet : eActivityButtonState.need);
        }
    }

    /// <summary>
    /// 已领取、VIP等级达到可领取、尚未达到
    /// </summary>
    public void setVIPBtnGetState()
    {
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_VIP, m_VipInfo.ucIndex))
        {
            SetState(eActivityButtonState.get);
        }
        else
        {
            SetState(Single<CAccountData>.Instance.m_ucVIPLevel >= m_VipInfo.ucNeedLevel ? eActivityButtonState.canGet : eActivityButtonState.need);
        }
    }

    private void SetState(eActivityButtonState state)
    {
        m_State = state;
        m_goAlreadyGet.SetActive(state == eActivityButtonState.get);
        // A claimed row shows the claimed mark instead of the button; otherwise the button is
        // greyed unless the state is canGet.
        m_btnGet.SetActive(state != eActivityButtonState.get);
        m_lbBtn.text = Language.Get("GET");
        ColorEffect.changeGrey(m_btnGet, state != eActivityButtonState.canGet);
    }

    private void SetAward(CBonus bonus)
    {
        // All slots are hidden first, so slots left over from an earlier reward do not stay
        // visible.
        for (int i = 0; i < m_IconArray.Length; i++)
        {
            m_IconArray[i].gameObject.SetActive(false);
        }
        m_IconIndex = 0;
        // Icons are added in the order gold, gem, then items, so when the array is too short it is
        // the items that are dropped.
        if (bonus.uiGold != 0)
        {
            SetIcon(GameGlobal.goldItemID, bonus.uiGold);
        }
        if (bonus.uiGem != 0)
        {
            SetIcon(GameGlobal.gemItemID, bonus.uiGem);
        }
        foreach (KeyValuePair<ushort, ushort> pair in bonus.GetItemMap)
        {
            SetIcon(pair.Key, pair.Value);
        }
    }

    private void SetIcon(ushort itemId, uint count)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(itemId);
        // An item missing from config is skipped without using a slot. Once all slots are used,
        // further rewards are not shown.
        if (item == null || m_IconIndex >= m_IconArray.Length)
        {
            return;
        }
        m_IconArray[m_IconIndex].gameObject.SetActive(true);
        m_IconArray[m_IconIndex].InitICon(item, false, false, count);
        m_IconIndex++;
    }

    private void OnBtnGetClick(GameObject go)
    {
        if (m_State != eActivityButtonState.canGet)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CMsgPacket msg;
        // The request follows whichever info is set, checking achievement first, then VIP, then
        // level; the level branch reads m_LevelInfo.
        if (m_AchievementInfo != null)
        {
            msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_ACHIEVEMENT_BONUS);
            msg.PushU16(m_AchievementInfo.usIndex);
        }
        else if (m_VipInfo != null)
        {
            msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_VIPLEVEL_BONUS);
            msg.PushU8(m_VipInfo.ucIndex);
        }
        else
        {
            msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_LEVEL_BONUS);
            msg.PushU8(m_LevelInfo.ucIndex);
        }
        msg.SendMsgToServer();
    }
}
