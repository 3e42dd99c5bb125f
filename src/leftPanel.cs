/*
 * Shows the left-hand detail panel for the selected card. SetInfo stores the card's ID in
 * ChangeCardDataManage, toggles buttons by the manager's current UI mode and fills attributes,
 * rarity, lock, display and equip labels. It then rebinds every click handler to the new card.
 * Equip, lock and display handlers only send request packets to the server. Strengthen,
 * strengthen-card and sell handlers change the manager's UI mode or open ChangeCardWindow's choice
 * panel. The isClickWait flag is shared by several handlers and reset on each SetInfo.
 */
using UnityEngine;
using System.Collections.Generic;
public class LeftPanel : MonoBehaviour {
    public GameObject _equipBtn;      //装备Button     
    public GameObject _strongBtn;     //强化Button
    public GameObject _displayBtn;    //展示Button
    public GameObject _sellBtn;       //出售Button
    public GameObject _noCardObj;     //没装备卡牌Obj   
    public GameObject _canCardObj;    //已装备Obj      
    public GameObject _qualityObj;    //积星Obj
    public GameObject _lcokObj;       //锁定Obj
    public GameObject _strongCardBtn;
    public UILabel _qualityLabel;     //稀有度Label
    public UILabel _equipLabel;       //装备Lable
    public UILabel _displayLabel;     //展示Lable
    public UILabel _lockLabel;        //锁定Lable
    public UISprite _qualityBg;       //稀有度Bg
    public GameObject _goTip;
    public PetAttributeInfo[] _attribInfo;

    /// <summary>
    /// Indexed directly by a card's Rarity, so rarities 0–4 map to these five entries.
    /// </summary>
    private string[] QualityName = new string[] {
        Language.Get(10989),Language.Get(10990),Language.Get(10991),
        Language.Get(10992),Language.Get(10993) };

    /// <summary>
    /// Checked by the equip, strengthen and lock handlers, which return early while it is true.
    /// </summary>
    private bool isClickWait = false;

    public void SetInfo(CContractData data) {

        isClickWait = false;
        if (data == null)
        {
            ChangeCardDataManage.Instance.CardId = 0;
        }
        else
        {
            ChangeCardDataManage.Instance.CardId = data.usCardID;
        }
        // Read back from the manager, so 0 here means no card is selected.
        ushort cardID =ChangeCardDataManage.Instance.CardId;
        _noCardObj.SetActive(data == null);     //没装备隐藏没装备Oiby
        _canCardObj.SetActive(data != null);
        _goTip.SetActive(false);

        // ContractUI mode shows strengthen and sell, and CardInfo mode shows equip; display
        // appears in either mode only for an equipped card.
        _strongBtn.SetActive(ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.ContractUI);
        _equipBtn.SetActive(ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.CardInfo);
        _sellBtn.SetActive(ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.ContractUI);
        _displayBtn.SetActive((ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.ContractUI 
            || ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.CardInfo)
            && ChangeCardDataManage.Instance.isEquip(data));

        //可强化卡牌红点提示
        if (HomeWindow.Instance != null)
            HomeWindow.Instance.ShowRedPoint(HomeWindow.Instance.CardStrongReadPos(), _strongBtn);

        // The equip and lock checks below treat state 6 as both equipped and locked.
        byte LockandEquip = 6;   //锁定状态
        // With no card, the first two attribute rows are reset to attack and armor at zero.
        if (cardID == 0 )
        {
            _attribInfo[0].Init(eAttribute.eAT_Attack, 0, false, false, false);
            _attribInfo[1].Init(eAttribute.eAT_Armor, 0, false, false, false);
        }
        else
        {
            int i = 0;
            // An unknown ID returns before the handlers below are rebound, so the buttons keep the
            // handlers from an earlier call.
            if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(cardID))
            {
                Debug.LogError("NO K !! = " + cardID);
                return;
            }

            // Level is clamped to the number of attribute entries and then made zero-based, e.g.
            // 12 entries and level 15 gives 12 then 11, while level 3 gives 2.
            byte level = data.ucLevel;
            if (level >= Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count)
            {
                level = (byte)Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count;
            }
            level -= 1;

            Dictionary<byte, ushort> dic = ChangeCardDataManage.Instance.GetCardBastAttribute(level);
            // Only the first two entries fill rows; later ones are skipped by continue. Which two
            // appear depends on the dictionary's enumeration order.
            foreach (KeyValuePair<byte, ushort> attribute in dic) //显示暂时只显示两个基本属性
            {
                if (i > 1) continue;
                _attribInfo[i].Init((eAttribute)attribute.Key, attribute.Value, false, false,false);
                i++;
            }

            byte Rarity = Single<GameConfig>.Instance.m_changeCardDic[cardID].Rarity;
            _qualityLabel.text = QualityName[Rarity];
            _qualityBg.spriteName = "xiyoudu_" + (Single<GameConfig>.Instance.m_changeCardDic[cardID].Rarity + 1);
            if (ChangeCardDataManage.Instance.isLock(data))//锁定显示
            {
                _lcokObj.GetComponent<UISprite>().spriteName = "qy_sd";
                _lockLabel.text = Language.Get(15031);
            }
            else
            {
                _lcokObj.GetComponent<UISprite>().spriteName = "qy_wsd";
                _lockLabel.text = Language.Get(15030);
            }
            // This label depends on the account-wide displayed card, not on this particular card.
            if (Single<CAccountData>.Instance.m_usContractCardID == 0)  //展示
            {
                _displayBtn.GetComponent<UISprite>().spriteName = "zs_zs";
                _displayLabel.text = Language.Get(10994);
            }
            else
            {
                _displayBtn.GetComponent<UISprite>().spriteName = "zs_bzs";
                _displayLabel.text = Language.Get(10995);
            }

            if (ChangeCardDataManage.Instance.isEquip(data))      //装备
            {
                _equipLabel.text = Language.Get("REMOVE");
            }
            else
            {
                _equipLabel.text = Language.Get("EQUIP");
            }
        }

        // Each handler captures this call's data, and assignment replaces the previous delegate,
        // so clicks always act on the newest card.
        UIEventListener.Get(_equipBtn).onClick = (GameObject go) => {
            if (isClickWait)
            {
                return;
            }
            // Equipping sends the first equipped (or state 6) contract from m_ContractMap as the
            // one to replace, or 0 if there is none, followed by this card's index. Unequipping
            // sends this card's index followed by 0.
            if ((data.ucState != (byte)eContractState.CST_Equip) && (data.ucState != LockandEquip))//或者装备
            {
                CMsgPacket equipPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_CONTRACT_CARD);
                ulong replaceId = 0;
                foreach (KeyValuePair<ulong, CContractData> contarct in Single<CAccountData>.Instance.m_ContractMap)
                {
                    if (contarct.Value.ucState == (byte)eContractState.CST_Equip||contarct.Value.ucState==LockandEquip)
                    {
                        replaceId = contarct.Key;
                        break;
                    }
                }
                equipPacket.PushU64(replaceId);
                equipPacket.PushU64(data.uLIndex);
                equipPacket.SendMsgToServer(true, 10f, null);
            }
            else if (data.ucState == (byte)eContractState.CST_Equip|| data.ucState == LockandEquip)        //取消装备
            {
                CMsgPacket unEquipPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHANGE_CONTRACT_CARD);
                unEquipPacket.PushU64(data.uLIndex);
                unEquipPacket.PushU64(0);
                unEquipPacket.SendMsgToServer(true, 10f, null);

            }

        };

        //改变展示状态回调
        UIEventListener.Get(_displayBtn).onClick = (GameObject go) => {
            // Only an equipped card can toggle display. The extra byte is 1 when no card is
            // displayed and 0 otherwise.
            if (!ChangeCardDataManage.Instance.isEquip(data))
            {
                MGUtility.Message(Language.Get(10996));
                return;
            }
            CMsgPacket protect = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SHOW_CONTRACT_CARD);
            protect.SetMsgExtra(Single<CAccountData>.Instance.m_usContractCardID == 0 ? (byte)1 : (byte)0);
            protect.SendMsgToServer(true, 10f, null);
        };

        //强化按钮回调
        UIEventListener.Get(_strongBtn).onClick = (GameObject go) => {
            if (isClickWait)
            {
                return;
            }
            // Strengthen acts only from ContractUI mode. _goTip shows on the first opening and the
            // flag is then cleared, so the tip appears once.
            if (ChangeCardDataManage.Instance.ChanageCardUIType == ChanageCardUI.ContractUI)
            {
                ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.StrongUI;
                _goTip.SetActive(Single<CAccountData>.Instance._bFirstOpenContract);
                if (Single<CAccountData>.Instance._bFirstOpenContract)
                {
                    Single<CAccountData>.Instance._bFirstOpenContract = false;
                }
            }            
        };

        //开启卡片选择
        UIEventListener.Get(_strongCardBtn).onClick = (GameObject go) => {
            // Ignored unless the panel is in StrongUI mode; it then opens the choice panel to pick
            // the main card.
            if (ChangeCardDataManage.Instance.ChanageCardUIType != ChanageCardUI.StrongUI) return;
            ChangeCardWindow.Instance._strongAllList.gameObject.SetActive(true);
            ChangeCardWindow.Instance._choiceCardPanel.gameObject.SetActive(true);
            ChangeCardWindow.Instance._choiceCardPanel.SetInfo(StrongCardType.MainCard);
        };

        //锁定
        UIEventListener.Get(_lcokObj).onClick = (GameObject go) => {
            if (isClickWait)
            {
                return;
            }
            // Any state other than CST_Lock or 6 sends extra 1 to lock; locked states send extra 0
            // to unlock.
            if ((data.ucState != (byte)eContractState.CST_Lock) && (data.ucState != LockandEquip)) //未锁定到下面
            {
                CMsgPacket lockPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_LOCK_CONTRACT_CARD);
                lockPacket.PushU64(data.uLIndex);
                lockPacket.SetMsgExtra(1);
                lockPacket.SendMsgToServer(true, 10f, null);
            }
            else                                                                        //已锁定到上面
            {
                CMsgPacket unlockPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_LOCK_CONTRACT_CARD);
                unlockPacket.PushU64(data.uLIndex);
                unlockPacket.SetMsgExtra(0);
                unlockPacket.SendMsgToServer(true, 10f, null);
            }
        };

        //开启出售卡片选择
        UIEventListener.Get(_sellBtn).onClick = (GameObject go) => {
            // Selling switches the mode unconditionally, without the isClickWait guard.
            ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.SellCardUI;
            ChangeCardWindow.Instance._choiceCardPanel.gameObject.SetActive(true);
            ChangeCardWindow.Instance._strongAllList.gameObject.SetActive(true);
            ChangeCardWindow.Instance._choiceCardPanel.SetInfo(StrongCardType.SellCard);
        };


    }
}
