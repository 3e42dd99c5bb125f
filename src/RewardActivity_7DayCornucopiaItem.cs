/*
 * Drives one tier card of the seven-day cornucopia. InitCornucopia fills up to three award slots
 * with the tier's gold, gem and item rewards, shows the activation price and binds the card's
 * buttons. When gems are short, the activate button switches to the top-up screen; otherwise it
 * asks for confirmation before requesting activation of this tier. The look button highlights this
 * card's tab through the parent panel.
 */
using UnityEngine;
using System;

public class RewardActivity_7DayCornucopiaItem :MonoBehaviour
{
    public GameObject btnGet;
    public UILabel lblNeedGem;
    public RewardActivity_7DayCornucopia.eCornucopiaState cornucopiaState;
    public GameObject btnLook;

    public AwardIcon[] awardArray = new AwardIcon[3];


    /// <summary>
    /// Next free award slot; InitCornucopia resets it to 0 on each call.
    /// </summary>
    private int index;
    private void hideArray()
    {
        for (int i = 0; i < awardArray.Length; i++)
        {
            awardArray[i].gameObject.SetActive(false);
        }
    }
    public void InitCornucopia(CCornucopiaBonus cornucopic)
    {
        hideArray();
        cornucopiaState = (RewardActivity_7DayCornucopia.eCornucopiaState)cornucopic.ucType;
        // Slots fill in the order gold, gem, then map items. With three slots, gold plus gem plus
        // two items shows gold, gem and the first item, and the last item is dropped.
        index = 0;
        if (cornucopic.uiGold != 0)
        {
            setAwardItem(GameGlobal.goldItemID, cornucopic.uiGold);
        }
        if (cornucopic.uiGem != 0)
        {
            setAwardItem(GameGlobal.gemItemID, cornucopic.uiGem);
        }
        foreach (var item in cornucopic.GetItemMap)
        {
            setAwardItem(item.Key, item.Value);
        }

        lblNeedGem.text = cornucopic.uiActivatePrice.ToString();
        // Assigning onClick replaces any handler from an earlier call, so initialising again does
        // not stack handlers. The lambda keeps this bonus for the price check.
        UIEventListener.Get(btnGet).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < cornucopic.uiActivatePrice)
            {
                //跳转到充值界面
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null)
                {
                    TopupWindow.Instance.showChild();
                }

            }
            else
            {
                //显示购买界面
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.useGem(delegate ()
                    {
                        // Sent only from the confirmation callback, carrying the tier number (1 to
                        // 3) as one byte.
                        CMsgPacket _Packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ACTIVE_SEVENDAY_CORNUCOPIA);
                        _Packet.PushU8((byte)cornucopiaState);
                        _Packet.SendMsgToServer(true, 10f, null);
                    }, Language.Get("20048"));
                }
            }
        };
        UIEventListener.Get(btnLook).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (RewardActivity_7DayCornucopia.Instance != null)
            {
                RewardActivity_7DayCornucopia.Instance.SetTab(go);
            }
        };

    }
    void setAwardItem(ushort itemId, uint count)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(itemId);
        // Rewards beyond the length of awardArray are skipped without showing anything.
        if (index >= awardArray.Length)
        {
            return;
        }
        awardArray[index].gameObject.SetActive(true);
        awardArray[index].InitICon(item, false, false, count);
        index++;
    }

    private void OnDestroy()
    {
        UIEventListener.Get(btnGet).onClick = null;
        UIEventListener.Get(btnLook).onClick = null;
        Array.Clear(awardArray, 0, awardArray.Length);
        awardArray = null;
    }
}
