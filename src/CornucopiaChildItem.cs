/*
 * Shows one day of the cornucopia activity: up to four reward icons and a claim button, which may
 * be replaced by a claimed mark or a closed mark. InitCornucopiaChild fills the icons in the order
 * gold, gem, then the item map. It then picks the state from the account's claim record and from
 * how many days have passed since the activity was activated.
 */
using UnityEngine;
using System.Collections.Generic;

public class CornucopiaChildItem : MonoBehaviour
{
    /// <summary>
    /// setAwardItem fills these slots from index 0; any reward past the fourth is logged and
    /// dropped.
    /// </summary>
    public AwardIcon[] awardArray = new AwardIcon[4];

    public GameObject btnGet;
    public UISprite sptGet;
    public UISprite sptClose;

    public UILabel lblDay;
    /// <summary>
    /// Points to the next free slot in awardArray and is reset to 0 before each fill.
    /// </summary>
    private int index;

    /// <summary>
    /// Shows exactly one of the three widgets for the canGet, get and close states; any other value
    /// hides all three.
    /// </summary>
    private void setState(eActivityButtonState state)
    {
        btnGet.gameObject.SetActive(state == eActivityButtonState.canGet);

        IConManager.Instance.ChangeSpt("ChesButton", ref sptGet);
        sptGet.gameObject.SetActive(state == eActivityButtonState.get);

        IConManager.Instance.ChangeSpt("wkq", ref sptClose);
        sptClose.gameObject.SetActive(state == eActivityButtonState.close);
    }

    public void InitCornucopiaChild(int day, CCornucopiaBonus cb)
    {
        lblDay.text = day.ToString();
        hideArray();
        index = 0;
        if (cb.uiGold != 0)
        {
            setAwardItem(GameGlobal.goldItemID, cb.uiGold);
        }
        if (cb.uiGem != 0)
        {
            setAwardItem(GameGlobal.gemItemID, cb.uiGem);
        }

        foreach (KeyValuePair<ushort, ushort> item in cb.GetItemMap)
        {
            setAwardItem(item.Key, item.Value);
        }

        // If the day is already shown as claimed, the state is not refreshed.
        if (!btnGet.gameObject.activeSelf && sptGet.gameObject.activeSelf && !sptClose.gameObject.activeSelf
            && Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Cornucopia, cb.ucIndex))
        {
            return;
        }
        //领取状态
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Cornucopia, cb.ucIndex))
        {
            UIEventListener.Get(btnGet).onClick = null;
            setState(eActivityButtonState.get);
        }
        else
        {
            // The activation time is read from the account's action-count map and converted to a
            // date.
            System.UInt32 activateTime = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_Cornucopia];
            System.DateTime dt = GameGlobal.ConvertDateTime(activateTime);
            // Day N opens N-1 days after activation. With ucOpenDay 3 and activation at noon on
            // day D, the row stays closed until noon on day D+2.
            byte lastDay = cb.ucOpenDay;
            //不可领取
            if (dt.AddDays(lastDay - 1) > GameGlobal.Now)
            {
                setState(eActivityButtonState.close);
                UIEventListener.Get(btnGet).onClick = null;
                return;
            }

            UIEventListener.Get(btnGet).onClick =
                (go) =>
                {
                    // The open check is repeated on click with fresh values, since the row can
                    // stay on screen after it was built. The lambda overwrites the captured locals
                    // rather than declaring new ones.
                    activateTime = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_Cornucopia];
                    dt = GameGlobal.ConvertDateTime(activateTime);
                    lastDay = cb.ucOpenDay;
                    if (dt.AddDays(lastDay - 1) > GameGlobal.Now)
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                        if (MessageWindow.Instance != null)
                        {
                            MessageWindow.Instance.PopupMessage(Language.Get("20073"));
                        }
                        return;
                    }
                    LevelMusicManager.instance.PlayMusic(SoundTable.iButton, false, MusicTag.button);

                    CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CORNUCOPIA_BONUS);
                    msg.PushU8(cb.ucIndex);
                    msg.SendMsgToServer();
                };
            setState(eActivityButtonState.canGet);
        }
    }

    private void setAwardItem(ushort itemId, uint count)
    {
        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(itemId);
        if (index >= awardArray.Length)
        {
            Debug.LogError("数组越界");
            return;
        }
        // Each slot is activated before InitICon fills it; slots that are not reached stay hidden
        // by hideArray.
        awardArray[index].gameObject.SetActive(true);
        awardArray[index].InitICon(itemInfo, false, false, count);
        index++;
    }
    private void hideArray()
    {
        for (int i = 0; i < awardArray.Length; i++)
        {
            awardArray[i].gameObject.SetActive(false);
        }
    }
}
