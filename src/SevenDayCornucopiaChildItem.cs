/*
 * One day's row in the seven-day cornucopia popup. It shows up to four award icons (gold, then
 * gems, then items) and a claim button in one of three states: claimed, locked or claimable. A day
 * is locked until the account's activation time, stored under counter 33, plus ucOpenDay minus one
 * days has passed.
 */
using UnityEngine;

public class SevenDayCornucopiaChildItem : MonoBehaviour
{
    /// <summary>
    /// This is the key in the account's total-count map that holds the activation time.
    /// </summary>
    private const ushort SevenDayCornucopiaCounter = 33;

    public GameObject btnGet;
    public UISprite sptGet;
    public UISprite sptClose;

    public UILabel lblDay;

    //item信息
    public AwardIcon[] awardArray = new AwardIcon[4];
    //数组索引
    private int index = 0;
    private void setState(eActivityButtonState state)
    {
        btnGet.gameObject.SetActive(state == eActivityButtonState.canGet);
        sptGet.gameObject.SetActive(state == eActivityButtonState.get);
        sptClose.gameObject.SetActive(state == eActivityButtonState.close);
    }
	public void InitCornucopiaChild(int day,CCornucopiaBonus cb)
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
        foreach (var pair in cb.GetItemMap)
        {
            setAwardItem(pair.Key, pair.Value);
        }
        // An inactive button has its earlier handler cleared; the state is evaluated again below.
        if (!btnGet.gameObject.activeSelf)
        {
            UIEventListener.Get(btnGet).onClick = null;
        }
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_SevenDayCornucopia, cb.ucIndex))//判断是否领取
        {
            UIEventListener.Get(btnGet).onClick = null;
            setState(eActivityButtonState.get);
        }
        else
        {
            // For example, activation at 10:00 on day D with ucOpenDay 3 unlocks at 10:00 on D+2,
            // while ucOpenDay 1 is unlocked immediately.
            uint activateTime = Single<CAccountData>.Instance.m_TotalCountMap[SevenDayCornucopiaCounter];
            System.DateTime dt = GameGlobal.ConvertDateTime(activateTime);
            byte lastDay = cb.ucOpenDay;
            if (dt.AddDays(lastDay - 1) > GameGlobal.Now)
            {
                setState(eActivityButtonState.close);
                UIEventListener.Get(btnGet).onClick = null;
            }
            else
            {
                // On click, the activation time is read again and the check is repeated, so a
                // still-locked day shows a message instead of sending a request.
                UIEventListener.Get(btnGet).onClick = (GameObject go) =>
                {
                    activateTime = Single<CAccountData>.Instance.m_TotalCountMap[SevenDayCornucopiaCounter];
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
                    else
                    {
                        LevelMusicManager.instance.PlayMusic(0,false, MusicTag.button); 
                        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SEVENDAY_CORNUCOPIA_BONUS);
                        // The claim request carries the bonus index as a single byte.
                        packet.PushU8(cb.ucIndex);
                        packet.SendMsgToServer(true, 10f, null);
                    }
                };
                setState(eActivityButtonState.canGet);
            }
        }
    }
    private void setAwardItem(ushort itemId, uint count)
    {
        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(itemId);
        if (itemInfo == null)
        {
            return;
        }
        // Awards beyond the fourth are logged and dropped. An item missing from config returns
        // earlier and does not use a slot.
        if (index >= awardArray.Length)
        {
            Debug.LogError("数组越界");
            return;
        }
        awardArray[index].gameObject.SetActive(true);
        awardArray[index].InitICon(itemInfo, false, false, count, null);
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
