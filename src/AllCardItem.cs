/*
 * Shows one contract card in a card list. SetInfo fills the icon, quality frame, level text, equip
 * label and lock marker from the card's data and its config entry, starts a cooldown timer and
 * installs a click handler; Update then redraws the remaining cooldown each frame. The click
 * handler works on the shared ChangeCardDataManage state: outside the enhance and sell screens it
 * selects the card for the info panel, and inside them it picks the main card or records the
 * clicked card before calling the supplied action.
 */
using UnityEngine;
using System;

public class AllCardItem : MonoBehaviour {
    public GameObject _lockObj;
    public UILabel _cdTimeLabel;
    public UILabel _levelLabel;
    public UILabel _equipLabel;
    public UISprite _iconUI;
    public UISprite _qualityUI;
    public GameObject _HighlightObj;
    public Action<GameObject> _action;
    public ushort _cardID;
    bool _isCardCd;
    public int _index;
    public ulong _uLIndex;
    public bool isLock;
    public bool isEquip;
    private CContractData _data;

    CCalculagraph _canTimeCD = new CCalculagraph(false);
    public void SetInfo(CContractData data, Action<GameObject> action, int index)
    {
        _action = action;
        _index = index;
        ushort cId = data.usCardID;
        _uLIndex = data.uLIndex;
        _data = data;
        // State 6 means equipped and locked at once; 2 alone is equipped and 4 alone is locked.
        byte EquipAndLock = 6;
        // With no config entry the method stops here, so icon, labels, timer and click handler
        // keep whatever they held before.
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(cId))
        {
            Debug.LogError("No Key !! =" + cId);
            return;
        }
        
        _iconUI.atlas = IConManager.Instance.ItemAtlas;
        _iconUI.spriteName = Single<GameConfig>.Instance.m_changeCardDic[cId].IconName;
        DateTime cdTimer;
        if (Single<GameConfig>.Instance.m_changeCardDic[cId].PublicCD == 0)
        {
            cdTimer = GameGlobal.ConvertDateTime(data.uiCD);
        }
        else
        {
            cdTimer = GameGlobal.ConvertDateTime(Single<CAccountData>.Instance.m_uiContractCommCD);
        }
        // Seconds left equal the cooldown stamp minus now. The card's own uiCD is used when
        // PublicCD is 0, otherwise the shared account stamp. A stamp already passed gives zero.
        double secondsLeft = (cdTimer - GameGlobal.Now).TotalSeconds;
        uint time = secondsLeft > 0 ? (uint)secondsLeft : 0;

        _canTimeCD.SetTime(time);
        _levelLabel.text = string.Format(Language.Get(10997),data.ucLevel, Single<GameConfig>.Instance.m_changeCardDic[cId].LevelCap);
        // Rarity is zero-based, so rarity 0 selects sprite pet_quality1.
        _qualityUI.spriteName  = "pet_quality"+(Single<GameConfig>.Instance.m_changeCardDic[cId].Rarity+1);
        _isCardCd = true;
       _equipLabel.gameObject.SetActive(data.ucState== 2 || data.ucState== 6);
       isLock = data.ucState == 4 ? true : false;
       isEquip = data.ucState == 2 ? true : false;
       if (data.ucState == EquipAndLock)
       {
           _equipLabel.gameObject.SetActive(true);
           isLock = true;
           isEquip = true;
       }
       _lockObj.SetActive(isLock);

       // Assigning onClick replaces any earlier handler, so repeated SetInfo calls on a reused
       // item do not stack handlers; the lambda keeps this call's data.
       UIEventListener.Get(this.gameObject).onClick = (GameObject go) =>
       {
           if (ChangeCardDataManage.Instance.ChanageCardUIType != ChanageCardUI.StrongUI && ChangeCardDataManage.Instance.ChanageCardUIType != ChanageCardUI.SellCardUI)
           {
               // The contract ID and card ID are set before the UI type, whose setter notifies the
               // info panel, so that notice fires after both are in place; setting CardId also
               // starts the model load.
               Single<CAccountData>.Instance.m_ulCurContractID = data.uLIndex;
               ChangeCardDataManage.Instance.CardId = data.usCardID;
               ChangeCardDataManage.Instance.ChanageCardUIType = ChanageCardUI.CardInfo;
           }
           else
           {
               if (ChangeCardDataManage.Instance.ChoiceStrongCardType == StrongCardType.MainCard)///强化的主卡片
               {
                   // Clicking the card already chosen as main card does nothing. Choosing a new
                   // one clears the fodder cards and the previous main card, and sets the current
                   // contract ID but not CardId, so no model is loaded.
                   if (Single<CAccountData>.Instance.m_ulCurContractID == data.uLIndex) return;
                   ChangeCardDataManage.Instance._needItemDic.Clear();
                   Single<CAccountData>.Instance.m_ulCurContractID = data.uLIndex;
                   ChangeCardDataManage.Instance._mainCardDic.Clear();
                   ChangeCardDataManage.Instance.AddStrongMainCard((byte)_index, data.usCardID);
               }
               else
               {
                   // Fodder picks only record the card ID on this item; the action receives this
                   // item's GameObject.
                   _cardID = data.usCardID;
               }
               if (_action != null)
               {
                   this._action(this.gameObject);
               }
           }
           
            
       };

    }

    public void Update()
    { 
        if (_canTimeCD != null)
        {
            if (_canTimeCD.RUN)
            {
                if (_canTimeCD.Update())
                {
                    // Label text is rewritten only on frames where the timer's Update returns
                    // true; when the timer stops, the label is cleared.
                    _cdTimeLabel.text = "[b2fe00]" + _canTimeCD.FormatTimeMS() + Language.Get(10998);
                }
            }
            else
            {
                _cdTimeLabel.text = string.Empty;
            }
        }
    }
}
