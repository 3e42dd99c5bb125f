/*
 * Drives one point-chest cell in the timed lottery window. SetUI stores the gift data and the
 * cell's 0-based position, and GetBoxType works out the chest state from the account's
 * claimed-chest bits and lottery points, then toggles the closed, open, opened and effect objects.
 * Clicking a claimable chest shows its rewards in TaskAwardWindow. The claim request goes out only
 * when that window's bottom close button is pressed.
 */
using UnityEngine;
using System.Collections.Generic;
public class LimitLotteryGift : MonoBehaviour
{
    private UISprite m_spOpen;
    private UISprite m_spClose;
    private GameObject m_goState;
    private UILabel m_lbScore;
    private GameObject m_goEffect;

    CLimitLotteryGiftInfo m_ItemInfo;
    
    eChestStatus flag;
    private void Awake()
    {
        m_spOpen = MGUtility.GetCompt<UISprite>(gameObject, "sp_Open");
        m_spClose = MGUtility.GetCompt<UISprite>(gameObject, "sp_Close");
        m_goState = MGUtility.GetObj(gameObject, "sp_State");
        m_lbScore = MGUtility.GetCompt<UILabel>(gameObject, "lb_Score");
        m_goEffect = MGUtility.GetObj(gameObject, "Effect");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_spClose);
        UIEventListener.Get(gameObject).onClick = ShowTip;
    }
    /// <summary>
    /// idex is the cell's 0-based position in the gift list; it selects the claimed bit and is sent
    /// as idex + 1. Sprite names come from btIndex, e.g. btIndex 3 gives xscj_lb3_a for the closed
    /// sprite.
    /// </summary>
    public void SetUI(CLimitLotteryGiftInfo item, ushort idex)
    {
        m_ItemInfo = item;

        m_spOpen.spriteName = string.Format("xscj_lb{0}_b",item.btIndex);
        m_spClose.spriteName = string.Format("xscj_lb{0}_a",item.btIndex);

        m_spOpen.gameObject.SetActive(flag == eChestStatus.eCS_CanOpen);
        m_goState.SetActive(flag == eChestStatus.eCS_Opened);
        m_spClose.gameObject.SetActive(flag == eChestStatus.eCS_Close);
        GetBoxType(item,idex);
        m_lbScore.text = item.uiNeedPoint.ToString();
        // Replacing onClick here drops the ShowTip handler set in Awake. GetBoxType runs again on
        // each click, so the checks use the current points and claimed bits.
        UIEventListener.Get(gameObject).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(31, false, MusicTag.button);
            GetBoxType(item,idex);
            if(flag ==eChestStatus.eCS_Opened)
            {
                Tips(Language.Get("20138"));
                return;
            }
            if (Single<CAccountData>.Instance.m_uiLotteryPoint < item.uiNeedPoint)
            {
                Tips(Language.Get("20139"));
                return;
            }
            //领取
            Single<CUIManager>.Instance.UIState = eUIState.eUI_ChestAwardView;
            TaskAwardWindow.Instance.SetItemMapDic(item.uiGold, item.uiGem, 0u, item.GetItemMap);
            TaskAwardWindow.Instance.SetTitleName(Language.Get("20140"));
            TaskAwardWindow.Instance.OnLoadMapChestsAwardItem(flag, 0, false);
            UIEventListener.Get(TaskAwardWindow.Instance.BottomCloseButton).onClick = (GameObject a) =>
            {

                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                // Sends the chest's 1-based number to claim it.
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_TIMED_LOTTERY_POINTCHEST);
                msg.PushU8((byte)(idex + 1));
                msg.SendMsgToServer(true);
            };
        };
    }

    private void OnDestroy()
    {
        m_spOpen = null;
        m_spClose = null;
        m_goState = null;
        m_lbScore = null;
        UIEventListener.Get(gameObject).onPress = null;
    }
    /// <summary>
    /// Bit idex of the timed-lottery chest count marks a claimed chest, e.g. total 0b101 with idex
    /// 2 gives Opened. Otherwise the chest is CanOpen once lottery points reach uiNeedPoint, else
    /// Close. The cast through byte keeps only the low 8 bits of idex.
    /// </summary>
    public void GetBoxType(CLimitLotteryGiftInfo item, ushort idex)
    {
        uint total = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_TimedLotteryChest);


        if (!GameGlobal.BitIsOn(total, (ushort)(byte)idex)) 
        {
                       
            if (Single<CAccountData>.Instance.m_uiLotteryPoint < item.uiNeedPoint)
            {
                flag = eChestStatus.eCS_Close;
                   
            }
            else{
                flag = eChestStatus.eCS_CanOpen;
            }
        }
        else
        {
            flag = eChestStatus.eCS_Opened;
        }
        // The open sprite shows for both CanOpen and Opened; only CanOpen shows the effect.
        m_spOpen.gameObject.SetActive(flag == eChestStatus.eCS_CanOpen || flag == eChestStatus.eCS_Opened);
        m_goState.SetActive(flag == eChestStatus.eCS_Opened);
        m_spClose.gameObject.SetActive(flag == eChestStatus.eCS_Close);
        m_goEffect.SetActive(flag == eChestStatus.eCS_CanOpen);
    }

    // 设置宝箱标记
    private void SetBoxType(bool isOpen)
    {
      // Maps true to Opened and false to Close, with no CanOpen case.
      flag = isOpen ? eChestStatus.eCS_Opened : eChestStatus.eCS_Close;
    }
     void Tips(string str)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.PopupMessage(str);
        }
    }
     /// <summary>
     /// Lists rewards only for chests still closed: one name*count line per known item, skipping
     /// ids with no config entry, then gold and gem lines when nonzero. The tip is shown one depth
     /// above the enclosing panel.
     /// </summary>
     void ShowTip(GameObject go)
     {
         if(flag != eChestStatus.eCS_Close)
         {
             return;
         }
         string itemTip = string.Empty;
         foreach (KeyValuePair<ushort, ushort> pair in m_ItemInfo.GetItemMap)
         {
             CItem irew = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
             if(irew == null)
             {
                 continue;
             }
             itemTip += StringX.GetStringX(irew.sName) + "*" + pair.Value + '\n';
         }
         if (m_ItemInfo.uiGold != 0)
         {
             itemTip += Language.Get("20141") + m_ItemInfo.uiGold + '\n';
         }
         if (m_ItemInfo.uiGem != 0)
         {
             itemTip += Language.Get("20142") + m_ItemInfo.uiGem + '\n'; ;
         }
         GameMain.Instance.ShowTip(string.Empty, itemTip, go.transform.position, GetComponentInParent<UIPanel>().depth + 1);
     }

}
