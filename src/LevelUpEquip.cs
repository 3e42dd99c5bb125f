/*
 * Handles equipment level-up for one slot and a one-key level-up across six slots. SetInfo wires
 * two buttons: the normal button sends a level-up request for the item's slot, and the one-key
 * button needs VIP level 3 and calls OnOneBtnEvent. The one-key path sorts NewEquipItemArray by
 * level and decides whether any slot can still be raised. It then opens a confirm window:
 * confirming sends all six levels, and closing restores slot order from OldEquipItemArray.
 * _isWaitBtn blocks both buttons once a request is sent.
 */
using UnityEngine;

/// <summary>
/// 装备升级
/// </summary>
public class LevelUpEquip : MonoBehaviour {
    public GameObject _levelUpBtn;
    public GameObject _aiLevelUpBtn;
    public GameObject[] _equipInfo;
    public ConsumeItemBar _coinItem;
    public UILabel _vipTipsLabel;
    public bool _isWaitBtn;
    //装备新旧信息
    private CEquipLevel[] NewEquipItemArray = new CEquipLevel[6];
    private CEquipLevel[] OldEquipItemArray = new CEquipLevel[6];
    ////for sort
    private CEquipLevel t;

    /// <summary>
    /// 装备升级信息设置
    /// </summary>
    /// <param name="data"></param>
    /// <param name="type"></param>
    public void SetInfo(CItem data, EquipForgeType type)
    {
        _isWaitBtn = true;
        CEquipData edata = Single<CAccountData>.Instance.m_EquipArray[data.btType];
        if (edata == null)
        {
            Debug.LogError("edata == null" + data.btType);
            return;
        }
        CEquipLevel equipLevelInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(data.uiID, edata.ucEquipLevel);
        if (equipLevelInfo == null)
        {
            Debug.LogError("equipLevelInfo == null !!" + edata.ucEquipLevel);
            return;
        }
        #region 初始化按钮
        UIEventListener.Get(_aiLevelUpBtn).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (_isWaitBtn)
            {
                return;
            }
            if (Single<CAccountData>.Instance.m_ucVIPLevel < 3)
            {
                MGUtility.Message(Language.Get(10923));
                return;
            }
            _isWaitBtn = true;
            OnOneBtnEvent();
            return;
        };
        UIEventListener.Get(_levelUpBtn).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (_isWaitBtn)
            {
                return;
            }
            // edata is captured, so the check reads the slot's level at click time; equipment
            // cannot rise above the player's level.
            if (edata.ucEquipLevel >= Single<CAccountData>.Instance.m_ucLevel)
            {
                MGUtility.Message(Language.Get(10924));
                return;
            }
            _isWaitBtn = true;
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EQUIP_LEVELUP);
            msg.PushU8(data.btType);
            msg.SendMsgToServer(true, 10);
            return;
        };
        #endregion
        _isWaitBtn = false;
    }
    /// <summary>
    /// 初始化全部装备信息
    /// </summary>
    private void InitAllEquipInfo()
    {
        // Only the first six slots are read, matching the array size. A slot with equip ID 0
        // leaves its entries unchanged, and a missing item config stops the whole scan.
        for (int i = 0; i < Single<CAccountData>.Instance.m_EquipArray.Length; i++)
        {
            if (i >= 6)
            {
                return;
            }
            CEquipData edata = Single<CAccountData>.Instance.m_EquipArray[i];
            if (edata == null)
            {
                Debug.LogError(" OnLoadPlayerEquipInfo Error  EquipInfo not find ID: " + i);
            }
            else
            {
                CEquipLevel equipLevelInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(edata.usEquipID, edata.ucEquipLevel);
                if (edata.usEquipID != 0)
                {
                    CItem item = Single<GameConfig>.Instance.GetItemInfo(edata.usEquipID);
                    if (item == null)
                    {
                        Debug.LogError(" OnLoadPlayerEquipInfo Error  EquipInfo not find ID: " + edata.usEquipID);
                        return;
                    }
                    NewEquipItemArray[i] = equipLevelInfo;
                    OldEquipItemArray[i] = equipLevelInfo;
                }
            }
        }
    }

    #region 装备升级
    /// <summary>
    /// //一键装备升级
    /// </summary>
    private void OnOneBtnEvent()
    {
        LevelMusicManager.instance.PlayMusic(0,false,MusicTag.button);
        bool Isover = true;
        bool Ismoney = false;
        uint alllMoney = 0;
        StorEquipItemArray();//按装备等级排序
        #region 排序后计算总共需要消耗   for
        // Nothing inside this loop changes the array or alllMoney. It ends after the first
        // pass; a null entry
        // throws.
        while (Isover)
        {
            int num = 0;
            for (int i = 0; i < NewEquipItemArray.Length; i++)
            {
                // A slot counts as blocked when it has reached the player level or gold is below
                // alllMoney. Any other slot sets Ismoney, which chooses the confirm window below.
                if (NewEquipItemArray[i].Level >= Single<CAccountData>.Instance.m_ucLevel)
                {
                    num += 1;
                }
                else
                {
                    if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] < alllMoney)
                    {
                        num += 1;
                    }
                    else
                    {
                        Ismoney = true;
                    }
  
                }

            }
            if (num >= 6)
            {
                Isover = false;
            }
            Isover = false;
        }
        #endregion
        #region 一键装备升级
        foreach (var item in NewEquipItemArray)
        {
            UnityEngine.Debug.Log("ID =" + item.ItemID + " level = " + item.Level);
        }
        // The confirm window gets OnClickOneBtnLevelUp and OnClickCloseOneBtnLevelUp as callbacks;
        // without Ismoney only a message is shown.
        if (Ismoney)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_OneBtnTips;
            if (OneBtnTipsWindow.Instance != null)
            {
                OneBtnTipsWindow.Instance.SetInfo(string.Format(Language.Get(10837), alllMoney), string.Format(Language.Get(10838), "金币", alllMoney), OnClickOneBtnLevelUp, OnClickCloseOneBtnLevelUp);
            }
        }
        else
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("20242")); 
            }
        }
        Ismoney = false;
        #endregion
    }
    /// <summary>
    /// //按装备等级排序
    /// </summary>
    private void StorEquipItemArray()
    {
        // Ascending bubble sort by Level; after pass i, the i+1 highest levels sit at the end.
        // Example: 5,2,7,1,3,4 becomes 1,2,3,4,5,7.
        for (int i = 0; i < NewEquipItemArray.Length; i++)
        {
            for (int j = 0; j < NewEquipItemArray.Length - i - 1; j++)
            {
                if (NewEquipItemArray[j].Level > NewEquipItemArray[j + 1].Level)
                {
                    t = NewEquipItemArray[j];
                    NewEquipItemArray[j] = NewEquipItemArray[j + 1];
                    NewEquipItemArray[j + 1] = t;
                }
            }
        }
    }
    /// <summary>
    /// 确定一键装备升级
    /// </summary>
    private void OnClickOneBtnLevelUp()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ONEKEY_EQUIP_UP);
        for (int i = 0; i < 6; i++)
        {
            // Levels are sent as six 16-bit values in sorted order, not in slot order.
            msg.PushU16(NewEquipItemArray[i].Level);
        }
        msg.SendMsgToServer(true, 10);
    }
    /// <summary>
    /// MessageBox2--Onclickcancel
    /// </summary>
    private void OnClickCloseOneBtnLevelUp()
    {
        // Copies the slot-ordered entries back, undoing the sort when the window is closed.
        for (int i = 0; i < OldEquipItemArray.Length; i++)
        {
            NewEquipItemArray[i] = OldEquipItemArray[i];
        }
    }
    #endregion
}
