/*
 * Shows the player's mail. Enabling the window sends a mail request to the server, and InitData
 * rebuilds one MailItem under itemTable for each entry of CUIManager.Instance.mailData. Selecting
 * a mail fills the right-hand panel with its title, its content and reward icons in AwardArray,
 * and stores its ID in selectMailID. The get button later sends that ID back in a claim request.
 * SubMailItem removes one entry and reselects the first remaining mail. A mail's read state is
 * kept across sessions as a PlayerPrefs key equal to its email ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 邮件窗口
/// </summary>
public   class MailWindow :BaseWindow
{
    /// <summary>
    /// Assigned in Awake and reset to null in OnDestroy, so it can be null before the first Awake
    /// and after the window is destroyed.
    /// </summary>
    public static MailWindow Instance { get; private set; }
    /// <summary>
    /// Reward slots are filled in order by OnSelectMailEvent: enabled coin types first, then items.
    /// The item loop stops once every slot is used.
    /// </summary>
    public AwardIcon[] AwardArray = new AwardIcon[4];
    public UIScrollView scrollTotal;
    public UIGrid grid;
    public UIScrollView scroll;
    public GameObject CloseButton;
    public GameObject noDataObj;
    public GameObject ReceiveObjBtn;
    public GameObject CurrentMailObj;

    [Header("邮件列表")]
    public Transform mailClipPanel;
    private UIScrollView uiScrollView;
    public UITable itemTable;
    public MailItem MailItemPrefab;

    [Header("邮件详细信息")]
    public GameObject MailInfoBar;
    public UILabel mailTitleLabel;
    public UILabel mailInfoLabel;
    public GameObject getButton;
    public UILabel getButtonLabel;
    public UILabel lb_Des;
    public UILabel lb_Name;
    public GameObject go_Tip;
    public UISprite sp_Tip;

    /// <summary>
    /// The mail last shown by OnSelectMailEvent. OnGetButtonEvent reads its ItemVec, so a mail must
    /// have been selected before the get button is pressed.
    /// </summary>
    private SMsgEmail currentData;
    /// <summary>
    /// 已经添加的邮件物体，用于打开排版
    /// </summary>
    private List<GameObject> m_listMailObj = new List<GameObject>();
    /// <summary>
    /// The ID sent in claim requests. It is updated in OnSelectMailEvent together with currentData.
    /// </summary>
    private uint selectMailID;

    private void Awake()
    {
        Instance = this;
        base.Awake();
        // The button handlers are wired once here. ClearEvent detaches the close and get handlers
        // on destroy.
        UIEventListener.Get(getButton).onClick = OnGetButtonEvent;
        UIEventListener.Get(CloseButton).onClick = OnCloseButtonEvent;
        UIEventListener.Get(ReceiveObjBtn).onClick = OnOneBtnEvent;
        uiScrollView = mailClipPanel.GetComponent<UIScrollView>();
    }
    /// <summary>
    /// 激活该面板执行的操作
    /// </summary>
    private void OnEnable()
    {
        ReceiveObjBtn.SetActive(false);
        RefreshPlayerInfo();
        // A new mail request is sent every time the window is enabled. The list itself is rebuilt
        // from CUIManager.Instance.mailData by InitData.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_EMAIL);
        msg.SendMsgToServer();
    }
    /// <summary>
    /// 刷新玩家信息
    /// </summary>
    public void RefreshPlayerInfo()
    {
        HomeWindow.Instance.RefreshPlayerInfo();
        ActiveNoDataObj();
    }
    /// <summary>
    /// 激活或是关闭面板
    /// </summary>
    /// <param name="tag"></param>
    public void Active(bool tag)
    {
        gameObject.SetActive(tag);
    }
    /// <summary>
    /// 激活无数据时的提示控件
    /// </summary>
    public void ActiveNoDataObj()
    {
        // The loop body runs at most once: any entry hides the placeholder, while an empty list
        // leaves value true. For example, Count 0 shows noDataObj and Count 3 hides it.
        bool value = true;
        for (int i = 0; i < CUIManager.Instance.mailData.Count; i++)
        {
            value = false;
            noDataObj.SetActive(value);
            break;
        }
        noDataObj.SetActive(value);
    }
    /// <summary>
    /// 登录邮件初始化数据
    /// </summary>
    public void InitData()
    {
        // The detail panel is hidden before the rebuild so an old mail is not shown. It comes back
        // when a mail is selected.
        MailInfoBar.SetActive(false);
        scroll.gameObject.SetActive(false);
        ActiveNoDataObj();
        // Old items are destroyed immediately rather than deferred. This makes GetChild(i) below
        // return the item just added, as long as the table holds no other children.
        ClearCacheMailItem();
        for (int i = 0; i < CUIManager.Instance.mailData.Count; i++)
        {
            AddMailItem(CUIManager.Instance.mailData[i], i);
            OnSelectMailEvent(itemTable.transform.GetChild(i).gameObject, CUIManager.Instance.mailData[0]);
        }
        // The UITable re-lays out the new children, and the clip panel is moved back to the top of
        // the list.
        itemTable.repositionNow = true;
        mailClipPanel.transform.localPosition = Vector3.zero;
        Single<NoviceGuide>.Instance.Resume();
    }
    /// <summary>
    /// 删除邮件条目后更新所有数据
    /// </summary>
    public void RefreshUI()
    {
        InitData();
    }
    /// <summary>
    /// 清理缓存的邮件物体
    /// </summary>
    private void ClearCacheMailItem()
    {
        // The null check covers calls made after ClearEvent has set the list to null during
        // OnDestroy.
        if (m_listMailObj != null)
        {
            for (int i = 0; i < m_listMailObj.Count; ++i)
            {
                DestroyImmediate(m_listMailObj[i]);
            }
            m_listMailObj.Clear();
        }
    }
    /// <summary>
    /// 显示隐藏
    /// </summary>
    /// <param name="show"></param>
    /// <param name="name"></param>
    /// <param name="des"></param>
    /// <param name="pos"></param>
    public void ShowTip(bool show, string name, string des, Vector3 pos)
    {
        if (show)
        {
            lb_Des.text = des;
            lb_Name.text = name;
            // The tip background grows with the description by 48 over the label height. For
            // example, a 52-high description gives a 100-high sprite.
            sp_Tip.height = lb_Des.height + 48;
            // The tip is raised above pos by the sprite height divided by 200 in world units, so
            // the 100-high example moves it up 0.5. Z is forced to 0.
            go_Tip.transform.position = new Vector3(pos.x, pos.y + sp_Tip.height / 200f, 0);
            go_Tip.SetActive(show);
        }
        else
        {
            go_Tip.SetActive(show);
        }
    }
    public void RefreshDropDown()
    {
        int allHeight = 0;
        for (int i = 0; i < m_listMailObj.Count; ++i)
        {
            UIWidget widget = m_listMailObj[i].GetComponent<UIWidget>();
            allHeight += widget.height;
        }
    }

    /// <summary>
    /// 添加一个邮件项
    /// </summary>
    public void AddMailItem(SMsgEmail data, int index)
    {
        // Each item is parented under itemTable with its local position and scale reset, so the
        // table layout alone decides where it sits.
        MailItem item = Instantiate(MailItemPrefab) as MailItem;
        item.data = data;
        item.transform.parent = itemTable.transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        item.index = index;
        item.InitUI(data.uiSendTime);
        // The object is named after the email ID. SubMailItem finds it again by this name, so IDs
        // must be unique among the table's children.
        item.name = data.uiEmailID.ToString();
        m_listMailObj.Add(item.gameObject);
        // The PlayerPrefs key written by OnSelectMailEvent marks a mail opened earlier, so that
        // item starts in the read state.
        if (PlayerPrefs.HasKey(data.uiEmailID.ToString()))
        {
            item.Read();
        }
        itemTable.repositionNow = true;
    }
    /// <summary>
    /// 删除一个邮件项
    /// </summary>
    public void SubMailItem(uint uiEmailID)
    {
        // The detail scroll area is hidden during removal. OnSelectMailEvent turns it back on when
        // a remaining mail is shown.
        scrollTotal.gameObject.SetActive(false);
        // The lookup uses the ID-based name set in AddMailItem. If no item is found, the list
        // removal and the destroy step are skipped, but the panel reset below still runs.
        Transform transform = itemTable.transform.Find(uiEmailID.ToString());
        for (int i = 0; i < m_listMailObj.Count; i++)
        {
            if (transform == null || transform.gameObject != m_listMailObj[i])
                continue;
            m_listMailObj.RemoveAt(i);
        }
        if (transform != null)
        {
            DestroyImmediate(transform.gameObject);
        }
        itemTable.repositionNow = true;
        MailInfoBar.SetActive(false);
        scroll.gameObject.SetActive(false);
        // When mail remains, mailData[0] is shown in the right panel after the removal.
        if (CUIManager.Instance.mailData.Count > 0)
        {
            for (int i = 0; i < CUIManager.Instance.mailData.Count; i++)
            {
                OnSelectMailEvent(null, CUIManager.Instance.mailData[0]);
            }
        }
        // The read marker of the removed ID is deleted, so PlayerPrefs keeps no key for that mail.
        if (PlayerPrefs.HasKey(uiEmailID.ToString()))
        {
            PlayerPrefs.DeleteKey(uiEmailID.ToString());
        }

        // If the list was scrolled, SpringPanel animates it back to the origin at strength 40
        // rather than jumping.
        if (mailClipPanel.localPosition.y != 0)
        {
            SpringPanel.Begin(mailClipPanel.gameObject, Vector3.zero, 40);
        }
        ActiveNoDataObj();
    }
    /// <summary>
    /// Every itemTable child that has a MailItem is visited. The matching ID is selected and has
    /// Read called, and every other item is deselected and has UnRead called.
    /// </summary>
    private void OnSelectMailItem(uint usMailID)
    {
        for (int i = 0; i < itemTable.transform.childCount; i++)
        {
            Transform trans = itemTable.transform.GetChild(i);
            if (trans == null)
                continue;
            MailItem mailItem = trans.gameObject.GetComponent<MailItem>();
            if (mailItem != null)
            {
                mailItem.SelectItem(mailItem.data.uiEmailID == usMailID);
                if (mailItem.data.uiEmailID == usMailID)
                {
                    mailItem.Read();
                }
                else if(mailItem.data.uiEmailID != usMailID)
                {
                    mailItem.UnRead();
                }
            }
        }
    }
    /// <summary>
    /// 选中邮件的时候刷新到右侧的显示区域
    /// </summary>
    public void OnSelectMailEvent(GameObject obj1, SMsgEmail data)
    {
        // obj1 is not read: the mail is identified only by data, which is why SubMailItem can pass
        // null.
        scrollTotal.gameObject.SetActive(true);
        // If the detail scroll has a SpringPanel, it is retargeted to the origin so the new mail
        // opens at the top.
        var spr = scrollTotal.GetComponent<SpringPanel>();
        if (spr != null)
        {
            spr.target = Vector3.zero;
            spr.enabled = true;
        }
        // All slots are hidden first so icons from the previous mail do not stay visible.
        for (int i = 0; i < AwardArray.Length; i++)
        {
            AwardArray[i].gameObject.SetActive(false);
        }
        int iconIndex = 0;      
        // Opening a mail writes its read marker, which AddMailItem checks when the list is
        // rebuilt.
        if (!PlayerPrefs.HasKey(data.uiEmailID.ToString()))
        {
            PlayerPrefs.SetInt(data.uiEmailID.ToString(), 1);
        }
        OnSelectMailItem(data.uiEmailID);
        selectMailID = data.uiEmailID;
        mailTitleLabel.text = StringX.GetStringX(data.strTitle);
        mailInfoLabel.text = StringX.GetStringX(data.strContent);

        // Each coin type with a positive amount takes the next free slot, in the order gold, gem,
        // arena points, guild activity. For example, a mail with only gem and arena points fills
        // slots 0 and 1.
        if (data.CoinDic.ContainsKey((byte)CAccountData.eCoinType.eCT_Gold) && data.CoinDic[(byte)CAccountData.eCoinType.eCT_Gold] > 0)
        {
            AwardArray[iconIndex].InitICon("gold", data.CoinDic[(byte)CAccountData.eCoinType.eCT_Gold], Single<CUIManager>.Instance.localText(1402), Single<CUIManager>.Instance.localText(1403));
            AwardArray[iconIndex].gameObject.SetActive(true);
            iconIndex++;
        }
        if (data.CoinDic.ContainsKey((byte)CAccountData.eCoinType.eCT_Gem) && data.CoinDic[(byte)CAccountData.eCoinType.eCT_Gem] > 0)
        {
            AwardArray[iconIndex].InitICon("gem", data.CoinDic[(byte)CAccountData.eCoinType.eCT_Gem], Single<CUIManager>.Instance.localText(1404), Single<CUIManager>.Instance.localText(1405));
            AwardArray[iconIndex].gameObject.SetActive(true);
            iconIndex++;
        }
        if (data.CoinDic.ContainsKey((byte)CAccountData.eCoinType.eCT_ArenaPoints) && data.CoinDic[(byte)CAccountData.eCoinType.eCT_ArenaPoints] > 0)
        {
            AwardArray[iconIndex].InitICon("jifen", data.CoinDic[(byte)CAccountData.eCoinType.eCT_ArenaPoints], Single<CUIManager>.Instance.localText(1406), Single<CUIManager>.Instance.localText(1407));
            AwardArray[iconIndex].gameObject.SetActive(true);
            iconIndex++;
        }
        if (data.CoinDic.ContainsKey((byte)CAccountData.eCoinType.eCT_GuildActivity) && data.CoinDic[(byte)CAccountData.eCoinType.eCT_GuildActivity] > 0)
        {
            AwardArray[iconIndex].InitICon("liveness", data.CoinDic[(byte)CAccountData.eCoinType.eCT_GuildActivity], Single<CUIManager>.Instance.localText(10905), Single<CUIManager>.Instance.localText(10908));
            AwardArray[iconIndex].gameObject.SetActive(true);
            iconIndex++;
        }

        // With no items, the label stays on text 1400 unless some coin key below Coin_Three has a
        // non-zero amount, which switches it to 1401. A mail with any items always uses 1401.
        if (data.ItemVec.Count == 0)
        {
            getButtonLabel.text = Single<CUIManager>.Instance.localText(1400);
            for (int i = 0; i < (int)CAccountData.eCoinMax.Coin_Three; ++i)
            {
                if (data.CoinDic.ContainsKey((byte)i))
                {
                    if (data.CoinDic[(byte)i] != 0)
                    {
                        getButtonLabel.text = Single<CUIManager>.Instance.localText(1401);
                        break;
                    }
                }
            }
        }
        else
        {
            getButtonLabel.text = Single<CUIManager>.Instance.localText(1401);
            for (int i = 0; i < data.ItemVec.Count; i++)
            {
                // The cap is the AwardArray length, so coins and items together never index past
                // its end.
                if (iconIndex >= AwardArray.Length)
                {
                    break;
                }
                // Items missing from the configuration are logged and skipped without taking a
                // slot, so later items move up.
                CItem itemInfo = GameConfig.Instance.GetItemInfo(data.ItemVec[i].usItemId);
                if (itemInfo == null)
                {
                    Debug.LogError(" Item not Find ID: " + data.ItemVec[i].usItemId);
                    continue;
                }
                AwardArray[iconIndex].InitICon(itemInfo, false, false, data.ItemVec[i].usCount);
                AwardArray[iconIndex].gameObject.SetActive(true);
                iconIndex++;
            }
        }
        // The panel is shown only after all icons are filled. The grid reposition and
        // ResetPosition then lay out the newly active icons.
        currentData = data;
        MailInfoBar.SetActive(true);
        scroll.gameObject.SetActive(true);
        grid.repositionNow = true;
        scroll.ResetPosition();
    }
    /// <summary>
    /// 点击领取奖励邮件按钮功能
    /// </summary>
    public void OnGetButtonEvent(GameObject obj)
    {
        // If any configured item has type eItem_Contrect, TipsContractCard receives GetAwardItem
        // as its callback and the method returns without the button sound. Otherwise the claim is
        // sent directly. Items missing from the configuration are ignored in this check.
        for(int i = 0; i < currentData.ItemVec.Count; i++)
        {
            CItem itemInfo = GameConfig.Instance.GetItemInfo(currentData.ItemVec[i].usItemId);
            if (itemInfo != null)
            {              
                if (itemInfo.btType == (byte)eEquip.eItem_Contrect)
                {
                    GameConfig.Instance.TipsContractCard(GetAwardItem);
                    return;
                }                        
            }
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_EMAIL_ITEM);
        msg.PushU32(selectMailID);
        msg.SendMsgToServer();
        
    }

    private void GetAwardItem()
    {
        // This sends the same claim packet as the direct path. selectMailID is read when the
        // callback runs, so the packet carries whichever mail is selected at that moment.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_EMAIL_ITEM);
        msg.PushU32(selectMailID);
        msg.SendMsgToServer();
    }
    /// <summary>
    /// 点击关闭的按钮事件
    /// </summary>
    private void OnCloseButtonEvent(GameObject obj)
    {
        // The home refresh runs only when HomeWindow.Instance exists. Closing just deactivates the
        // window, so reopening it triggers OnEnable and a new mail request.
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OnRefreshSkillCanLevelUp();
        }
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
    
    }
    void OnOneBtnEvent(GameObject obj)
    {
    
    }

    private void ClearEvent()
    {
        // Items are destroyed before the list reference is dropped. ClearCacheMailItem's null
        // check keeps a second call from failing.
        ClearCacheMailItem();   

        m_listMailObj = null;   
        UIEventListener.Get(CloseButton).onClick = null;
        UIEventListener.Get(getButton).onClick = null;
    }

    #region 清理内存引用
    private void ClearReference()
    {
        // AwardArray becomes null here, so OnSelectMailEvent must not run after destruction.
        Instance = null;
        Array.Clear(AwardArray, 0, AwardArray.Length);
        AwardArray = null;
    }
    #endregion
    private void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }
}
