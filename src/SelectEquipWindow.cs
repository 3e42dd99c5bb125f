/*
 * Detail panel for a single selected item, with a common view and a counter subview used to sell,
 * use or break down that item. OnSelectEnchantBeadEvent or OnSelectPetExpItemEvent must run first,
 * because they set tmpItemData and itemId, which every action handler reads. Each action handler
 * sets m_State, redraws through SetStateUI and replaces the click handler of the shared confirm
 * button btn_useProp. The amount chosen in the counter is shared as m_num and m_maxNum: Update
 * steps it while add or subtract is held, and the confirm handler sends it in a server packet.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectEquipWindow : MonoBehaviour {
    /// <summary>
    /// Minimum number of seconds between two automatic steps while add or subtract is held.
    /// </summary>
    private const float INTERVAL = 0.2f;
    /// <summary>
    /// SetStateUI maps each mode to its visible roots. common shows the item icon and propRoot.
    /// sell, use and resolve hide the icon and show usePropRoot, and of those only sell shows
    /// sellViewObj.
    /// </summary>
    private enum eState
    {
        common,
        sell,
        compose,
        use,
        resolve
    }
    private eState m_State;

    public GameObject ViewRoot;
    public UISprite SelectEquipSprite;
    public UISprite SelectEquipQualitySprite;
    public UISprite EquipDebris;
    public UILabel SelectEquipItemLabel;
    public UILabel SelectEquipItemLvLabel;
    public UILabel SelectEquipCount;
    public UILabel DescribeLabel;
    public UISprite CompoundButton;
    public UISprite SellButton;
    public UILabel btn_name;

    [Header("合成")]
    public GameObject propRoot;
    public CompoundSubWindow compoundSubWindow;

    [Header("批量使用")]
    public GameObject usePropRoot;
    public UILabel topTitleLabel;
    public GameObject sellViewObj;
    public UILabel sellLabel;
    public UIButton btn_cancel;
    public UIButton btn_useProp;
    public UIButton btn_sub;
	public UIButton btn_add;
    public UILabel lbl_count;

    /// <summary>
    /// Counter value and its upper bound. Update raises m_num only while it is below m_maxNum and
    /// lowers it only while it is above 1.
    /// </summary>
    public ushort m_num;
    public ushort m_maxNum;
    /// <summary>
    /// Set back to 0 on each add or subtract click, so the next press steps on its first frame
    /// instead of waiting out INTERVAL.
    /// </summary>
    private float _lastPressedTime = 0;
    private CItem tmpItemData;
    public int selectEnchantBeadIndex;
    public ushort selectEnchantBeadId;

    public eEquip EquipType;
    private ushort itemId;
    /// <summary>
    /// The btn_useProp handler set here uses the item with m_num. OnResolve, OnUseItemButtonEvent
    /// and OnSellButtonEvent each replace it, so whichever ran last decides what confirming does.
    /// </summary>
    private void Awake()
    {
        SelectEquipItemLvLabel.gameObject.SetActive(false);
		EventDelegate.Add(btn_add.onClick, delegate {
            _lastPressedTime = 0;
        } );
        EventDelegate.Add(btn_sub.onClick, delegate {
            _lastPressedTime = 0;
        } );
        EventDelegate.Add(btn_cancel.onClick, delegate {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            usePropRoot.gameObject.SetActive(false);
            SelectEquipSprite.gameObject.SetActive(true);
        } );

        UIEventListener.Get(btn_useProp.gameObject).onClick = delegate(GameObject go1) {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            UseItem(itemId, m_num);
        };
        UIEventListener.Get(SellButton.gameObject).onClick = OnSellButtonEvent;
    }

    /// <summary>
    /// If exactly one is owned, the breakdown is sent at once without opening the counter.
    /// Otherwise the counter starts at the full owned count, for example 5 owned shows "5/5".
    /// Unlike the use path, no usUseItemMax cap applies, and an owned count of 0 opens the counter
    /// at "0/0".
    /// </summary>
    public void OnResolve(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        this.topTitleLabel.text = Single<CUIManager>.Instance.localText(21052);
        m_maxNum = Single<CAccountData>.Instance.ItemCount(tmpItemData.uiID);
        if (m_maxNum == 1)
        {
            SendResolve(itemId, m_maxNum);
            return;
        }
        m_num = m_maxNum;
        m_State = eState.resolve;
        SetStateUI();
        this.lbl_count.text = string.Format("{0}/{1}", m_num, m_maxNum);
        UIEventListener.Get(btn_useProp.gameObject).onClick = delegate (GameObject go1) {
            SendResolve(itemId,m_num);
        };
    }

    /// <summary>
    /// Packet payload is the item id, then the count, both as 16-bit values. This is the same
    /// layout UseItem sends.
    /// </summary>
    private void SendResolve(ushort id, ushort count)
    {
        var msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BREAK_CHIPS);
        msg.PushU16(id);
        msg.PushU16(count);
        msg.SendMsgToServer();
    }

    /// <summary>
    /// The guide item only plays the sound and stops. A single owned item is used straight away
    /// without the counter.
    /// </summary>
    public void OnUseItemButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(31, false, MusicTag.button);
        if (itemId == GameGlobal.ItemGuide)
        {
            return;
        }
        this.topTitleLabel.text = Single<CUIManager>.Instance.localText(1780);
        m_maxNum = Single<CAccountData>.Instance.ItemCount(tmpItemData.uiID);
        if (m_maxNum == 1)
        {
            UseItem(itemId, m_maxNum);
            return;
        }

        if(tmpItemData.btType == 25)
        {
            // 礼包碎片不能批量开 只能使用项目做随机显示
            UseItem(itemId, 1);
            return;
        }

        // m_num starts at the full owned count. m_maxNum is then capped at usUseItemMax, so the
        // cap applies to the bound even for type 18.
        m_num = (ushort)m_maxNum;
        m_maxNum = m_maxNum > GameGlobal.usUseItemMax ? GameGlobal.usUseItemMax : m_maxNum;
        // For every type except 18, m_num is capped to the same limit. Type 18 instead computes
        // how many items fill the hero's usActivityMax.
        if (tmpItemData.btType != 18)
        {
            m_num = m_num > GameGlobal.usUseItemMax ? GameGlobal.usUseItemMax : m_num;
        }
        else
        {
            if (Single<CAccountData>.Instance.m_usActivityValue >= GameGlobal.ActivityMAX)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.PopupMessage(Language.Get("20074"));
                }
                return;
            }
            // Items needed are rounded up, so with usActivityMax 100, current value 70 and 20 per
            // item, ceil(30 / 20) gives 2. The result is then limited to m_maxNum below.
            ushort useNum = (ushort)Mathf.CeilToInt((Single<GameConfig>.Instance.m_HeroInfoDic[Single<CAccountData>.Instance.m_usRoleID].usActivityMax - Single<CAccountData>.Instance.m_usActivityValue) / (float)tmpItemData.usGetActivityValue);
            if (m_maxNum >= useNum)
            {
                m_num = useNum;
            }
            else
            {
                m_num = m_maxNum;
            }
        }
        m_State = eState.use;
        UIEventListener.Get(btn_useProp.gameObject).onClick = delegate (GameObject go1) {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            UseItem(itemId, m_num);
        };
        SetStateUI();
        this.lbl_count.text = string.Format("{0}/{1}",m_num, m_maxNum);
    }
    /// <summary>
    /// Resets EquipType to eEquipMax each time the panel is disabled.
    /// </summary>
    private void OnDisable()
    {
        EquipType = eEquip.eEquipMax;
    }
    /// <summary>
    /// Checks run in this order, and each one stops the send: the item config must exist, the
    /// player level must reach btLevel, the type must be 9, 18, 25 or 21 (other types return
    /// silently), and type 18 must still be under ActivityMAX. Type 25 goes out as the break-chips
    /// message, and the others as the use-item message.
    /// </summary>
    private void UseItem(ushort ItemId, ushort num)
    {
        CItem Item = Single<GameConfig>.Instance.GetItemInfo(ItemId);
        if (Item == null)
        {
            return;
        }

        if (Item.btLevel > Single<CAccountData>.Instance.m_ucLevel)
        {
            MGUtility.Message(string.Format(Language.Get(1842), Item.btLevel));
            return;
        }

        if (Item.btType != 9 && Item.btType != 18 && Item.btType != 25 && Item.btType != 21)
        {
            return;
        }

        if (Item.btType == 18 && Single<CAccountData>.Instance.m_usActivityValue >= GameGlobal.ActivityMAX)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("20074"));
            }
            return;
        }

        CMsgPacket msg = new CMsgPacket(Item.btType == 25? eServerPrivate.MSG_CBM_REQ_BREAK_CHIPS :eServerPrivate.MSG_C2SV_REQ_USE_ITEM);
        msg.PushU16(ItemId);
        msg.PushU16(num);
        msg.SendMsgToServer();
    }
    /// <summary>
    /// Reads the item from CUIManager.m_SelectItemId rather than tmpItemData. The payload is the
    /// bead slot index as one byte, the item type as one byte, then the 16-bit bead id.
    /// </summary>
    public void OnUnloadButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(15, false, MusicTag.button);
        CItem tmp_item = Single<GameConfig>.Instance.GetItemInfo(Single<CUIManager>.Instance.m_SelectItemId);
        if (tmp_item == null)
            return;

        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_REMOVE_GEMS);
        msg.PushU8((byte)selectEnchantBeadIndex);
        msg.PushU8((byte)tmp_item.btType);
        msg.PushU16(selectEnchantBeadId);
        msg.SendMsgToServer();
    }

    /// <summary>
    /// Entry point that stores the item for the other handlers and resets the panel to the common
    /// mode. Types 10, 19, 24 and the gift, avatar, VIP gift and month card kinds show the sell
    /// button. When the compound button is also shown, the two sit side by side at x 35 and 215.
    /// Otherwise sell sits alone at 125. For any other type, compound is placed at 125 and sell
    /// stays hidden.
    /// </summary>
    public void OnSelectEnchantBeadEvent(string selectEquipSpriteName, CItem ItemData, bool isShowButton = false,string lblname = "", UIEventListener.VoidDelegate callBack = null)
    {
        m_State = eState.common;
        SetStateUI();
        SellButton.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        tmpItemData = ItemData;
        itemId = tmpItemData.uiID;

        if (ItemData.btType == 10 || ItemData.btType == 19 || ItemData.btType == 24 || ItemData.btType == (byte)eEquip.eGift || ItemData.btType == (byte)eEquip.eAvatar || ItemData.btType == (byte)eEquip.eVipGift ||  ItemData.btType == (byte)eEquip.eMonthCard)
        {
			if (isShowButton)
			{
				CompoundButton.transform.localPosition = new Vector3(35, -335, 0);
				SellButton.transform.localPosition = new Vector3(215, -335, 0);
			}
			else
			{
				SellButton.transform.localPosition = new Vector3(125, -335, 0);
			}
			
            SellButton.gameObject.SetActive(true);
        }
        else
        {
            CompoundButton.transform.localPosition = new Vector3(125, -335, 0);
            SellButton.gameObject.SetActive(false);
        }

		// The compound button is visible only when isShowButton is true. Its click becomes
		// callBack, so the default null removes any earlier handler.
		if (!isShowButton)
        {
			CompoundButton.gameObject.SetActive(false);
		}
		else
        {
			CompoundButton.gameObject.SetActive(true);
		}
		
        UIEventListener.Get(CompoundButton.gameObject).onClick =callBack;

        btn_name.text = StringX.GetStringX(lblname);
        SelectEquipSprite.atlas = IConManager.Instance.ItemAtlas;
        SelectEquipSprite.spriteName = selectEquipSpriteName;
        SelectEquipQualitySprite.spriteName = "quality" + ItemData.btQuality;
        EquipDebris.spriteName = MGUtility.GetDebrisName((eEquip)ItemData.btType);
        EquipDebris.gameObject.SetActive(true);
        SelectEquipItemLabel.text = StringX.GetStringX(ItemData.sName);
        SelectEquipItemLvLabel.text = "Lv:" + ItemData.btLevel;
        updateSelectEquipCount(tmpItemData.uiID);

        // Gems get one line per non-zero attribute before the introduction: the name in white and
        // the value in green, using NGUI colour tags, each line ending with a newline.
        if (ItemData.btType == (byte)eEquip.eEquip_Diamond)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            Dictionary<eAttribute, float> attributeDic = Single<GameConfig>.Instance.GetGemAttributeDic(ItemData.uiID);
            foreach (var p in attributeDic)
            {
                if (p.Value == 0) continue;
                string valueStr = MGUtility.GetAttributeStr(p.Value, p.Key);
                stringBuilder.Append("[FFFFFF]" +Single<CUIManager>.Instance.propertyTextArray[(int)p.Key] + " + [-]" + "[7fff00] " + valueStr + "[-]\n");
            }
            stringBuilder.Append(StringX.GetStringX(ItemData.sIntroduction).Replace("\\n", "\n"));
            DescribeLabel.text = stringBuilder.ToString();
        }
        else
        {
            DescribeLabel.text = StringX.GetStringX(ItemData.sIntroduction).Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// 选中宠物经验类道具
    /// </summary>
    public void OnSelectPetExpItemEvent(CItem ItemData , string lblname = "")
    {
        // Both buttons are always shown at x 35 and 215 here, and compound opens the pet star-up
        // window filtered by this item's type. Unlike the enchant-bead path, lblname is shown as
        // given, without going through StringX.
        m_State = eState.common;
        SetStateUI();
        tmpItemData = ItemData;
        itemId = tmpItemData.uiID;
        CompoundButton.transform.localPosition = new Vector3(35, -335, 0);
        SellButton.transform.localPosition = new Vector3(215, -335, 0);
        SellButton.gameObject.SetActive(true);

        CompoundButton.gameObject.SetActive(true);
        UIEventListener.Get(CompoundButton.gameObject).onClick = delegate (GameObject go)
        {
            OnSelectPetExpEvent(ItemData.btType);
        };

        btn_name.text = lblname;
        btn_name.text = lblname;
        SelectEquipSprite.atlas = IConManager.Instance.ItemAtlas;
        SelectEquipSprite.spriteName = ItemData.PictureName;
        SelectEquipQualitySprite.spriteName = "quality" + ItemData.btQuality;
       
        EquipDebris.spriteName = MGUtility.GetDebrisName((eEquip)ItemData.btType);
        EquipDebris.gameObject.SetActive(true);
        SelectEquipItemLabel.text = StringX.GetStringX(ItemData.sName);
        SelectEquipItemLvLabel.text = "Lv:" + ItemData.btLevel;
        updateSelectEquipCount(ItemData.uiID);
        
        DescribeLabel.text = StringX.GetStringX(ItemData.sIntroduction).Replace("\\n", "\n");
    }

    /// <summary>
    /// The UI state is switched before the window instance is checked. When the loaded list has any
    /// children, the first one is selected automatically.
    /// </summary>
    private void OnSelectPetExpEvent(byte type)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_PetStarUp;

        if (PetStarUpWindow.Instance != null)
        {
            PetStarUpWindow.Instance.LoadSimplePetItem(type);
            if (PetStarUpWindow.Instance.petItemTable.transform.childCount>0)
            {
                var item = PetStarUpWindow.Instance.petItemTable.transform.GetChild(0).GetComponent<SimplePetItem>();
                PetStarUpWindow.Instance.OnSelectSimplePetItemEvent(item, item.petId);
            }
            //避免插入的时候引起的延迟造成动画不显示
            PetStarUpWindow.Instance.isMask = true;
        }
    }


    /// <summary>
    /// Shows the owned count against a fixed "/9999". It is public so that other code can refresh
    /// the count after inventory changes.
    /// </summary>
    public void updateSelectEquipCount(ushort usID)
    {
        SelectEquipCount.text = Single<CAccountData>.Instance.ItemCount(usID).ToString() + "/9999";
    }
    /// <summary>
    /// Plays the close sound and deactivates the whole panel rather than just switching modes.
    /// </summary>
    private void OnCloseEquiplViewButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The counter starts at the full owned count. The gold label is usSellGold times the count, so
    /// 3 owned at 50 each shows 150, and Update recomputes it at each step. Confirming sends a
    /// dictionary with a single entry mapping this item id to m_num.
    /// </summary>
    public void OnSellButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        m_maxNum = Single<CAccountData>.Instance.ItemCount(tmpItemData.uiID);
        topTitleLabel.text = Single<CUIManager>.Instance.localText(10287);
        m_num = m_maxNum;
        lbl_count.text = string.Format("{0}/{1}", m_num,m_maxNum);
        m_State = eState.sell;
        SetStateUI();
        sellLabel.text = (tmpItemData.usSellGold * m_num).ToString();
        UIEventListener.Get(btn_useProp.gameObject).onClick = delegate (GameObject go) {
            LevelMusicManager.instance.PlayMusic(19, false, MusicTag.button);
            Dictionary<ushort, ushort> sellItems = new Dictionary<ushort, ushort>();
            sellItems.Add(tmpItemData.uiID, m_num);
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_SELL_ITEM);
            msg.PushDic(sellItems);
            msg.SendMsgToServer();
        };
    }

    /// <summary>
    /// A first compose result of 0 shows message 1382. Otherwise each material entry of the result
    /// item is compared with the owned count of the selected item itself. The first shortfall shows
    /// message 1785, and only when every entry passes does the compound subwindow open.
    /// </summary>
    public void OnEnchantBeadCompoundEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (tmpItemData.sComposeResult[0] != 0)
        {
            CItem info = Single<GameConfig>.Instance.GetItemInfo(tmpItemData.sComposeResult[0]);
            if (info == null)
                return;

            foreach (var p in info.ComposeMaterialMap)
            {
                if (Single<CAccountData>.Instance.ItemCount(tmpItemData.uiID) < p.Value)
                {
                    MGUtility.Message(Language.Get("1785"));
                    return;
                }
            }
        }
        else
        {
            MGUtility.Message(Language.Get("1382"));
            return;
        }

        compoundSubWindow.InitUI(tmpItemData);
    }

    /// <summary>
    /// Returns to the common layout but leaves the panel itself active.
    /// </summary>
    public void Hide()
    {
        m_State = eState.common;
        SetStateUI();
    }

    /// <summary>
    /// common does not change sellViewObj, and the three counter modes do not change propRoot.
    /// Those two roots keep whatever state they last had.
    /// </summary>
    private void SetStateUI()
    {
        switch (m_State)
        {
            case eState.common:
                SelectEquipSprite.gameObject.SetActive(true);
                propRoot.SetActive(true);
                usePropRoot.SetActive(false);
                break;
            case eState.sell:
                sellViewObj.SetActive(true);
                SelectEquipSprite.gameObject.SetActive(false);
                usePropRoot.SetActive(true);
                break;
            case eState.use:
                sellViewObj.SetActive(false);
                SelectEquipSprite.gameObject.SetActive(false);
                usePropRoot.SetActive(true);
                break;
            case eState.resolve:
                sellViewObj.SetActive(false);
                SelectEquipSprite.gameObject.SetActive(false);
                usePropRoot.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Each held button steps at most once every INTERVAL seconds. For example, holding add with
    /// m_num 3 and m_maxNum 5 gives 4 and then 5, and then it stops. The sell gold label is
    /// recomputed in every mode, even while it is hidden.
    /// </summary>
    void Update()
    {       
		if (btn_add.state  == UIButtonColor.State.Pressed && Time.time-_lastPressedTime> INTERVAL&& m_num<m_maxNum)
		{
			m_num ++;
            _lastPressedTime = Time.time;
            lbl_count.text = string.Format("{0}/{1}", m_num, m_maxNum);            
            sellLabel.text = (tmpItemData.usSellGold * m_num).ToString();
        }
		
		if (btn_sub.state  == UIButtonColor.State.Pressed && Time.time-_lastPressedTime> INTERVAL&& m_num>1)
		{
			m_num --;
            _lastPressedTime = Time.time;
            lbl_count.text = string.Format("{0}/{1}", m_num, m_maxNum);            
            sellLabel.text = (tmpItemData.usSellGold * m_num).ToString();
        }		
    }

    /// <summary>
    /// Called from OnDestroy to detach every button handler this panel set.
    /// </summary>
    void ClearEvent()
    {
        UIEventListener.Get(CompoundButton.gameObject).onClick = null;
        btn_add.onClick = null;
        btn_cancel.onClick = null;
        btn_sub.onClick = null;
        btn_useProp.onClick = null;
    }
    private void OnDestroy()
    {
        ClearEvent();
    }
}
