/*
 * Handles a level's start button. SetUI stores the scene, limits and callbacks. awake wires the
 * click handler, and Unity does not call it, so the owner must. A click runs the checks in a fixed
 * order: level, open day, remaining plays, energy. The first failure shows its message and stops.
 * Only when all pass is the gift ID stored on the scene manager, the start-campaign packet sent,
 * and onEnter invoked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡的开始按钮: 点击时依次检查等级, 开放日, 剩余次数和体力, 通过后发送开始战役 (副本类型放在附加字节)
/// 并记下这一关的保底礼包. 使用前由持有者调用 awake.
/// </summary>
public class StartGame : MonoBehaviour
{
    private bool m_bShare;
    private ushort m_usSceneID;
    private ushort m_usEnergy;
    private ushort m_usTotalCount;
    private byte m_btType;
    private byte m_btLevel;
    private Action m_OnEnter;
    private ushort m_usGiftID;
    private List<byte> m_OpenDaysList;

    /// <summary>
    /// The lowercase name means Unity does not call this method. Until it runs, clicks do nothing.
    /// </summary>
    public void awake()
    {
        UIEventListener.Get(gameObject).onClick = OnBtnStartClick;
    }

    /// <summary>
    /// share: 各难度共用次数; level: 所需等级; onEnter: 发出开始请求后调用 (可为 null);
    /// giftID: 保底礼包 (0 为没有); openDays: 每周开放的日子 (DayOfWeek, null 为每天开放)
    /// </summary>
    public void SetUI(bool share, ushort sceneID, ushort energy, ushort totalCount, byte btType, byte level, Action onEnter, ushort giftID, List<byte> openDays)
    {
        m_bShare = share;
        m_usSceneID = sceneID;
        m_usEnergy = energy;
        m_usTotalCount = totalCount;
        m_btType = btType;
        m_btLevel = level;
        m_OnEnter = onEnter;
        m_usGiftID = giftID;
        m_OpenDaysList = openDays;
    }

    private void OnBtnStartClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The level check comes first, so a low-level player sees the level message even on a
        // closed day.
        if (Single<CAccountData>.Instance.m_ucLevel < m_btLevel)
        {
            MGUtility.Message(Single<CUIManager>.Instance.localText(1423, m_btLevel.ToString()));
            return;
        }
        // The login time's day of week is cast to a byte, Sunday being 0 through Saturday 6, and
        // looked up in the list. A null list skips the check.
        if (m_OpenDaysList != null && !m_OpenDaysList.Contains((byte)Single<CAccountData>.Instance.LoginDateTime.DayOfWeek))
        {
            MGUtility.Message(Language.Get(20071));
            return;
        }
        // m_bShare decides whether plays are counted across difficulties. Play is refused once the
        // count reaches m_usTotalCount.
        if (Single<CAccountData>.Instance.GetEctypePlayCount(m_usSceneID, m_bShare) >= m_usTotalCount)
        {
            MGUtility.Message(Single<CUIManager>.Instance.localText(1660));
            return;
        }
        // A lack of energy switches to the top-up UI instead of showing a message. The energy
        // purchase window opens only if its instance already exists.
        if (Single<CAccountData>.Instance.m_usActivityValue < m_usEnergy)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.show(eBuyCountType.eBCT_Activity, 0);
            }
            return;
        }
        // The gift ID is recorded before the request is sent. A 0 here means the level has no
        // gift.
        Single<CSceneManager>.Instance.usGiftID = m_usGiftID;
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN);
        // The campaign type travels in the extra byte, and the scene ID is the only payload.
        msg.SetMsgExtra(m_btType);
        msg.PushU16(m_usSceneID);
        msg.SendMsgToServer(true);
        // onEnter runs after sending, without waiting for the server's reply.
        if (m_OnEnter != null)
        {
            m_OnEnter();
        }
    }
}
