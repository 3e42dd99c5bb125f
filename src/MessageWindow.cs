/*
 * Shows a modal message box and floating toast messages for the UI, reached through a singleton
 * that is looked up lazily. The Show overloads and InitBar choose which of the Confirm, OK and
 * Cancel buttons appear, fill the title and message labels, and switch on the mask and the box. A
 * button click runs the matching public delegate and then hides the window. PopupMessage instead
 * spawns a label from the "MessageItem" resource and queues it; Update reveals queued labels one
 * at a time, and a counter hides the window once every label's fade has finished. ResolvePopUp
 * builds a decomposition preview from equipment ids and lays it out as pooled award icons in a
 * grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
//弹窗
public class MessageWindow : BaseWindow
{
    public delegate void OnOkButton();
    public delegate void OnCancelButton();
    public delegate void OnConfirmButton();

    /// <summary>
    /// Awake sets this, so the window in the scene normally fills it; the getter only searches for
    /// or creates a window when no instance has run Awake yet.
    /// </summary>
    private static MessageWindow instance;
    public static MessageWindow Instance
    {
        get
        {
            if (instance)
                return instance;

            instance = FindObjectOfType<MessageWindow>();
            if (instance)
                return instance;
            GameObject temp = new GameObject(typeof(MessageWindow).ToString());
            instance = temp.AddComponent<MessageWindow>();
            return instance;
        }
    }

    /// <summary>
    /// These delegates are not cleared after they fire or on Hide, so a later Show that does not
    /// assign them runs the previous handler again.
    /// </summary>
    public OnOkButton OnOkEvent;
    public OnCancelButton OnCancelEvent;
    public OnConfirmButton OnConfirmEvent;

    public GameObject maskUI;
    public GameObject MessageBox;
    public UILabel LabelTitle;
    public UILabel LabelMessage;
    public GameObject ConfirmButton;
    public GameObject OkButton;
    public GameObject CancelButton;

    public GameObject MessageInfo;
    public Transform tsParent;
    /// <summary>
    /// Prefab loaded from Resources in Awake; every toast is an instance of it.
    /// </summary>
    private GameObject goPre;
    /// <summary>
    /// Toasts wait here until Update activates them; the head is removed once it has risen to local
    /// y 60, which lets the next one appear.
    /// </summary>
    private Queue<GameObject> queue;
    /// <summary>
    /// Counts toasts that have been created but not yet destroyed; each toast's fade-finished
    /// callback decrements it, and the callback that brings it to zero hides the window.
    /// </summary>
    private int popCount;

    //确认这1件物品的弹窗
    public List<Byte> m_pSelectItemQuality = new List<byte>();
    public UIScrollView m_pAwardScrollView;
    public UIGrid m_pAwardGrid;
    public GameObject m_pAwardObj;
    /// <summary>
    /// Pool of award icons reused across decomposition previews; entries beyond the current item
    /// count are hidden rather than destroyed.
    /// </summary>
    private List<AwardIcon> m_awardItemListNew = new List<AwardIcon>();
    private List<AwardIcon> m_awardItemListOrd = new List<AwardIcon>();

    new void Awake()
    {
        base.Awake(false);
        instance = this;
        this.goPre = Resources.Load("MessageItem") as GameObject;

        this.queue = new Queue<GameObject>();
        this.popCount = 0;
        // The click handlers are wired once here and cleared in OnDestroy.
        UIEventListener.Get(this.OkButton).onClick = this.OnOKButtonEvent;
        UIEventListener.Get(this.CancelButton).onClick = this.OnCancelButtonEvent;
        UIEventListener.Get(this.ConfirmButton).onClick = this.OnConfirmButtonEvent;
    }

	private void OnEnable()
	{
		// Runs every time the window is activated, so every Show or PopupMessage call resets the
		// login window's bSendLogin flag.
		if(LoginWindow.Instance!=null)
		{
			LoginWindow.Instance.bSendLogin = false;
		}
	}

    /// <summary>
    /// Button layout: eNone hides all three, eConfirmButton shows only Confirm, and any other value
    /// shows OK together with Cancel.
    /// </summary>
    public void Show(string text, string msg, eMessageButtonType buttonType)
    {
        if (buttonType == eMessageButtonType.eNone)
        {
            this.ConfirmButton.SetActive(false);
            this.OkButton.SetActive(false);
            this.CancelButton.SetActive(false);
        }
        else if (buttonType == eMessageButtonType.eConfirmButton)
        {
            this.ConfirmButton.SetActive(true);
            this.OkButton.SetActive(false);
            this.CancelButton.SetActive(false);
        }
        else
        {
            this.ConfirmButton.SetActive(false);
            this.OkButton.SetActive(true);
            this.CancelButton.SetActive(true);
        }
        Show(text, msg);
    }

    /// <summary>
    /// Title and message come from the local text table; a missing id logs an error and writes the
    /// error text with the id into the label instead of throwing.
    /// </summary>
    public void Show(ushort textId, ushort msgId, eMessageButtonType buttonType)
    {
        InitBar(buttonType);
		if(!Single<GameConfig>.Instance.m_CLocalTextMap.ContainsKey(textId))
        {
            Debug.LogError(" LocalText Config Error textId "+textId);
			LabelTitle.text = "LocalText Config Error textId  "+textId;
		}
        else
        {
            LabelTitle.text = Single<GameConfig>.Instance.m_CLocalTextMap[textId].message;
        }
		if(!Single<GameConfig>.Instance.m_CLocalTextMap.ContainsKey(msgId))
		{
            Debug.LogError(" LocalText Config Error msgId "+msgId);
            LabelMessage.text = "LocalText Config Error msgId  "+msgId;
		}
        else
        {
            LabelMessage.text = Single<GameConfig>.Instance.m_CLocalTextMap[msgId].message;
        }
    }

    /// <summary>
    /// paramsArray fills the placeholders of the message template through string.Format; with null
    /// the template is shown unchanged. The title is never formatted.
    /// </summary>
    public void Show(ushort textId, ushort msgId, string[] paramsArray, eMessageButtonType buttonType)
    {
        InitBar(buttonType);
		if(!Single<GameConfig>.Instance.m_CLocalTextMap.ContainsKey(textId))
        {
            Debug.LogError(" LocalText Config Error textId "+textId);
            LabelTitle.text = "LocalText Config Error textId  "+textId;
		}
        else
        {
            LabelTitle.text = Single<GameConfig>.Instance.m_CLocalTextMap[textId].message;
        }
        
		if(!Single<GameConfig>.Instance.m_CLocalTextMap.ContainsKey(msgId))
        {
            Debug.LogError(" LocalText Config Error msgId "+msgId);
            LabelMessage.text = "LocalText Config Error msgId  "+msgId;
		}
        else
        {
            if (paramsArray != null)
            {
                LabelMessage.text = string.Format(Single<GameConfig>.Instance.m_CLocalTextMap[msgId].message, paramsArray);
            }
            else
            {
                LabelMessage.text = Single<GameConfig>.Instance.m_CLocalTextMap[msgId].message;
            }
        }
    }

    /// <summary>
    /// Uses the same button layout as the string overload of Show, then resets the panels to the
    /// plain text box: mask and box on, toast area and award list off.
    /// </summary>
    private void InitBar(eMessageButtonType buttonType)
    {
        if (buttonType == eMessageButtonType.eNone)
        {
            this.ConfirmButton.SetActive(false);
            this.OkButton.SetActive(false);
            this.CancelButton.SetActive(false);
        }
        else if (buttonType == eMessageButtonType.eConfirmButton)
        {
            this.ConfirmButton.SetActive(true);
            this.OkButton.SetActive(false);
            this.CancelButton.SetActive(false);
        }
        else
        {
            this.ConfirmButton.SetActive(false);
            this.OkButton.SetActive(true);
            this.CancelButton.SetActive(true);
        }
        maskUI.SetActive(true);
        MessageBox.SetActive(true);
        MessageInfo.SetActive(false);
        LabelMessage.gameObject.SetActive(true);
        m_pAwardScrollView.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Puts the window into text-box mode with the toast area off, so a box opened while toasts are
    /// queued makes Update discard them.
    /// </summary>
    private void Show(string text, string msg)
    {
        maskUI.SetActive(true);
        this.MessageBox.SetActive(true);
        this.MessageInfo.SetActive(false);

        this.gameObject.SetActive(true);

        this.LabelMessage.gameObject.SetActive(true);
        this.m_pAwardScrollView.gameObject.SetActive(false);
        this.LabelTitle.text = text;
        this.LabelMessage.text = msg;
    }

    /// <summary>
    /// Turns off the mask and the box so only the toast area shows; the window stays active until
    /// the last toast's fade finishes.
    /// </summary>
    public void PopupMessage(string text)
    {
        maskUI.SetActive(false);
        this.MessageBox.SetActive(false);
        this.MessageInfo.SetActive(true);

        this.gameObject.SetActive(true);
        OnPopupMessageEffects(text);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    private void OnPopupMessageEffects(string text)
    {
        // Each toast starts inactive, parented under tsParent at its origin; Update activates only
        // the queue head, so several calls show their labels one after another rather than
        // stacked.
        GameObject obj = Instantiate(this.goPre) as GameObject;
        obj.GetComponent<UILabel>().text = text;
        obj.transform.parent = this.tsParent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.gameObject.SetActive(false);

        // Destroying a toast when its fade ends keeps popCount in step with the live toasts; for
        // example, three toasts raise it to 3, and only the third callback brings it to 0 and
        // hides everything.
        EventDelegate.Add(obj.GetComponent<TweenAlpha>().onFinished, delegate()
        {
            Destroy(obj);
            this.popCount--;
            if (this.popCount == 0)
            {
                maskUI.SetActive(false);
                this.MessageBox.SetActive(false);
                this.MessageInfo.SetActive(false);

                this.gameObject.SetActive(false);
            }
        });

        this.queue.Enqueue(obj);
        this.popCount++;
    }

    private void Update()
    {
        // Whenever the toast area is off, for example while a text box or award preview is open,
        // pending toasts are dropped and the UILabel children of MessageInfo are destroyed.
        if (!this.MessageInfo.activeSelf)
        {
            this.queue.Clear();
            clearObj();
        }
        if (this.queue.Count > 0)
        {
            GameObject obj = this.queue.Peek();
            if (obj.gameObject != null)
            {
                this.queue.Peek().SetActive(true);
                // Dequeue only removes the toast from the waiting line; the toast keeps moving and
                // is destroyed by its fade callback.
                if (this.queue.Peek().transform.localPosition.y >= 60f)
                {
                    this.queue.Dequeue();
                }
            }
        }
    }

    /// <summary>
    /// Clears the toast queue when the window is hidden, so toasts never carry over to the next
    /// time it is shown.
    /// </summary>
    void OnDisable()
    {
        this.queue.Clear();
        clearObj();
    }
	
    void clearObj()
    {
        // Returns early when MessageInfo has no children; otherwise every UILabel under it,
        // inactive ones included, has its GameObject destroyed.
        if (MessageInfo.transform.childCount == 0) return;
        UILabel[] _labAry = MessageInfo.transform.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < _labAry.Length; i++)
        {
            Destroy(_labAry[i].gameObject);
        }
    }

    /// <summary>
    /// All three handlers play the button sound, run their delegate if one is set, then hide the
    /// window, so the delegate runs while the window is still active.
    /// </summary>
    void OnOKButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (this.OnOkEvent != null)
            this.OnOkEvent();
        Hide();
    }

    void OnCancelButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (this.OnCancelEvent != null)
            this.OnCancelEvent();
        Hide();
    }

    void OnConfirmButtonEvent(GameObject obj)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (this.OnConfirmEvent != null)
            this.OnConfirmEvent();
        Hide();
    }

    //二次确认框
    public void SecondaryPopup(OnOkButton ok,string lable)
    {
        // Uses the OK/Cancel layout but replaces only OnOkEvent, so Cancel runs whatever
        // OnCancelEvent was left set.
        Show(Language.Get("TIPS"), lable, eMessageButtonType.eOKCancelButton);
        OnOkEvent = ok;
    }

    //分解弹窗
    public void ResolvePopUp(OnOkButton ok, string lable, List<UInt64> itemId, List<Byte> selectItemQuality)
    {
        // Stored before SetAwardItemDic runs because that method reads this field as its filter;
        // the caller's list itself is kept.
        m_pSelectItemQuality = selectItemQuality;
        SAwardItem awardItemDic = SetAwardItemDic(itemId);
        Show(Language.Get("TIPS"), awardItemDic, eMessageButtonType.eOKCancelButton);
        OnOkEvent = ok;
    }

    //战力比较提示
    public void ComparisonForce(OnOkButton ok)
    {
        Show(Language.Get("TIPS"),Language.Get(21035), eMessageButtonType.eOKCancelButton);
        OnOkEvent = ok;
    }

    //使用道具弹窗（主要是宝石）
    public void useGem(OnOkButton ok, string lable)
    {
        Show(Language.Get("BUY"), lable, eMessageButtonType.eOKCancelButton);
        OnOkEvent = ok;
    }

    /// <summary>
    /// Removes the click handlers set in Awake.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(this.OkButton).onClick = null;
        UIEventListener.Get(this.CancelButton).onClick = null;
        UIEventListener.Get(this.ConfirmButton).onClick = null;
    }

    //分解提示掉落（loop里面用来设置cell） 
    public void Show(string text, SAwardItem awardItemDic, eMessageButtonType buttonType)
    {
        // Ends as the number of cells SetCell filled, so the loop below hides only the leftover
        // cells.
        int m_nLastCount = 0;
        // The title always comes from Language.Get(21055), and OK and Cancel are always shown,
        // whatever buttonType is passed.
        LabelTitle.text = Language.Get(21055);
        MessageBox.SetActive(true);
        ConfirmButton.SetActive(false);
        OkButton.SetActive(true);
        CancelButton.SetActive(true);
        maskUI.gameObject.SetActive(true);
        this.gameObject.SetActive(true);
        
        //如果无道具可分解
        if (awardItemDic.pCitem.Count == 0 && m_pSelectItemQuality != null)
        {
            m_pAwardScrollView.gameObject.SetActive(false);
            LabelMessage.gameObject.SetActive(true);
            LabelMessage.text = Language.Get(21056);
        }
        else
        {
            m_pAwardScrollView.gameObject.SetActive(true);
            LabelMessage.gameObject.SetActive(false);

            SetCell(awardItemDic, ref m_nLastCount);       
            // For example, with a pool of 5 icons and 3 items, SetCell leaves m_nLastCount at 3,
            // and cells 3 and 4 are hidden.
            for (; m_nLastCount < m_awardItemListNew.Count; m_nLastCount++)
            {
                m_awardItemListNew[m_nLastCount].gameObject.SetActive(false);
            }
        }

        this.m_pAwardGrid.Reposition();
    }

    //scrollview内容
    public void SetCell(SAwardItem awardItemDic, ref int i)
    {
        CItem CItem = new CItem();
        foreach (CItem item in awardItemDic.pCitem)
        {
            if (i >= m_awardItemListNew.Count)
            {
                GameObject temp = Instantiate(m_pAwardObj) as GameObject;
                // Stops filling on a missing config or a null entry; the caller then hides the
                // cells from i onward.
                if (Single<GameConfig>.Instance == null || item == null)
                    break;
                CItem = Single<GameConfig>.Instance.GetItemInfo(item.uiID);
                temp.name = CItem.uiID.ToString();
                MGUtility.Attach(this.m_pAwardGrid.gameObject, temp);
                // SetAwardItemDic appends item 7 for the summed DecomGold, so it alone shows that
                // sum as its count; every other item shows 0.
                if (item.uiID == 7)
                {
                    temp.GetComponent<AwardIcon>().InitICon(CItem, false, false, awardItemDic.money);
                }
                else
                {
                    temp.GetComponent<AwardIcon>().InitICon(CItem, false, false, 0);
                }
                m_awardItemListNew.Add(temp.GetComponent<AwardIcon>());
            }
            m_awardItemListNew[i].gameObject.SetActive(true);

            CItem = Single<GameConfig>.Instance.GetItemInfo(item.uiID);
            if (item.uiID == 7)
            {
                m_awardItemListNew[i].InitICon(CItem, false, false, awardItemDic.money);
            }
            else
            {
                m_awardItemListNew[i].InitICon(CItem, false, false, 0);
            }

            i = i + 1;
        }
        this.m_pAwardGrid.Reposition();
    }


    //根据Quality设定待分解物的的相关评分和物品
    private SAwardItem SetAwardItemDic(List<UInt64> itemID)
    {
        UInt16 _itemScore = 0;
        List<CItem> m_pDecomposeItemList = new List<CItem>();
        List<CItem> m_pDecomposeItemListOrigin = new List<CItem>();
        for (int i = 0; i < itemID.Count; i++)
        {
            // The equipment is read from the account's equipment map by id, and its level row from
            // _equipLevelInfo by id and level; both lookups happen before the quality filter is
            // applied.
            CEquipData equipDataTemp = Single<CAccountData>.Instance.m_EquipMap[itemID[i]];
            Byte equipLevel = equipDataTemp.ucEquipLevel;

            UInt16 equipID = equipDataTemp.usEquipID;
            CEquipLevel equipStr = Single<GameConfig>.Instance._equipLevelInfo[equipID][equipLevel];

            if (m_pSelectItemQuality != null 
                && !m_pSelectItemQuality.Contains(Single<GameConfig>.Instance.GetItemInfo(equipID).btQuality)) continue;
            
            _itemScore = (UInt16)(_itemScore + equipStr.DecomGold);
            if (equipStr.DecomItem != null)
            {
                foreach (UInt16 tempEquipID in equipStr.DecomItem)
                {
                    m_pDecomposeItemList.Add(Single<GameConfig>.Instance.GetItemInfo(tempEquipID));
                }
            }
        }
        if (_itemScore > 0)
        {
            m_pDecomposeItemList.Add(Single<GameConfig>.Instance.GetItemInfo(7));
        }

        // Distinct uses CItem's own equality, so duplicate decomposition items collapse only when
        // that equality treats them as equal; each remaining item appears once in the grid.
        m_pDecomposeItemListOrigin = m_pDecomposeItemList.Distinct().ToList();

        m_pDecomposeItemListOrigin = m_pDecomposeItemListOrigin.OrderByDescending(s => s.uiID).ToList();
        SAwardItem awardItemDic;
        awardItemDic.money = _itemScore;
        awardItemDic.pCitem = m_pDecomposeItemListOrigin;
        return awardItemDic;
    }
}
