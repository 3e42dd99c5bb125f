/*
 * Renders one cornucopia tier card. InitCornucopia fills up to three award icons, in order gold,
 * gem and then each item map entry, and shows the activation price. It also wires the get and look
 * buttons: get sends the player to top-up when the gem balance is below the price, and otherwise
 * opens a gem confirmation whose callback sends the activation request carrying this card's tier.
 * Look asks the parent panel singleton to highlight this card's tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RewardActivity_CornucopiaItem : MonoBehaviour {
    public AwardIcon[] awardArray = new AwardIcon[3];
    public GameObject btnGet = null;
    public UILabel lblNeedGem = null;
    public RewardActivity_Cornucopia.eCornucopiaState cornucopiaState;
    public GameObject btnLook = null;

    /// <summary>
    /// This is the next free slot in awardArray. It is reset to 0 by InitCornucopia and advanced by
    /// setAwardItem.
    /// </summary>
    private int index = 0;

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
        // The tier comes straight from ucType, so a value of 2 gives intermediate. This value is
        // the byte sent when the activation is confirmed.
        cornucopiaState = (RewardActivity_Cornucopia.eCornucopiaState)cornucopic.ucType;
        index = 0;

        if (cornucopic.uiGold != 0)
        {
            setAwardItem(GameGlobal.goldItemID, cornucopic.uiGold);
        }

        if (cornucopic.uiGem != 0)
        {
            setAwardItem(GameGlobal.gemItemID, cornucopic.uiGem);
        }

        foreach (KeyValuePair<ushort, ushort> data in cornucopic.GetItemMap)
        {
            setAwardItem(data.Key, data.Value);
        }

        lblNeedGem.text = cornucopic.uiActivatePrice.ToString();

        #region System.Actioin<GameObject>
        // Assigning onClick, rather than adding to it, replaces any handler from an earlier
        // InitCornucopia. The closure captures this call's cornucopic, so the price check always
        // uses the latest data.
        UIEventListener.Get(btnGet).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(LevelMusicManager.MusicType.EFFECT, false, MusicTag.button);
            // A balance equal to the price goes to the confirmation path; only a balance strictly
            // below the price opens top-up.
            if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < cornucopic.uiActivatePrice)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null)
                {
                    TopupWindow.Instance.showChild();
                }
            }
            else
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.useGem(delegate()
                    {
                        CMsgPacket ptk = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ACTIVE_CORNUCOPIA);
                        // The tier is sent as a single byte, which is 1 to 3 for the tiers this
                        // card can hold.
                        ptk.PushU8((byte)cornucopiaState);
                        ptk.SendMsgToServer();
                    }, Language.Get("20048"));
                }
            }
        };

        UIEventListener.Get(btnLook).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(LevelMusicManager.MusicType.EFFECT, false, MusicTag.button);

            if (RewardActivity_Cornucopia.Instance != null)
            {
                RewardActivity_Cornucopia.Instance.SetTab(go);
            }
        };
        #endregion
    }

    /// <summary>
    /// Awards beyond the icon count are dropped silently. For example, gold, gem and two items fill
    /// three slots, and the fourth award is skipped. The item info is still looked up before the
    /// bounds check.
    /// </summary>
    private void setAwardItem(ushort itemId, uint count)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(itemId);
        if (index >= awardArray.Length)
        {
            return;
        }
        awardArray[index].gameObject.SetActive(true);
        awardArray[index].InitICon(item, false, false, count);
        index++;
    }

    void OnDestroy()
    {
        UIEventListener.Get(btnGet).onClick = null;
        UIEventListener.Get(btnLook).onClick = null;
        // The icon references are cleared and the array is released once both button handlers are
        // detached.
        Array.Clear(awardArray, 0, awardArray.Length);
        awardArray = null;
    }
}
