/*
 * Drives the login screen. Start downloads the tab-separated server list; each row becomes a
 * CAreaServer with its locked feature ids, and a default area is chosen before ChangeAccount shows
 * either the SDK login or the account panel. Login connects to the chosen area, copies that area's
 * lock ids into CUIManager, saves the area, and sends the role-info request with user id, token
 * and device id. bSendLogin blocks repeat requests until it is cleared elsewhere. The area list
 * panel and the register and change-account buttons switch these steps on and off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 登录界面：读取服务器列表，选择区服，输入账号；登录时连接所选区服并请求角色信息，
/// 角色列表由 CAccountData.OnRoleIntroduction 处理后打开选角界面。
/// </summary>
public class LoginWindow : BaseWindow
{
    public static LoginWindow Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// 上次登录的账号
    /// </summary>
    private const string AccountKey = "accountKey";

    /// <summary>
    /// 区服列表面板（AreaWindow）
    /// </summary>
    public GameObject AreaRoot;

    /// <summary>
    /// 账号面板：账号输入框和登录按钮
    /// </summary>
    public GameObject childRoot;

    /// <summary>
    /// 当前区服，点击打开区服列表
    /// </summary>
    public GameObject btn_selectArea;

    public UILabel lbl_areaName;

    /// <summary>
    /// 切换账号
    /// </summary>
    public GameObject btn_changeAccount;

    /// <summary>
    /// 用输入的账号登录
    /// </summary>
    public GameObject btn_register;

    public UIInput input_account;

    /// <summary>
    /// 服务器列表
    /// </summary>
    public List<CAreaServer> m_areaList = new List<CAreaServer>();

    /// <summary>
    /// 当前选择的区服
    /// </summary>
    public CAreaServer m_selectArea;

    /// <summary>
    /// 登录请求已发出，等待回复；弹出消息框时清除
    /// </summary>
    public bool bSendLogin;

    /// <summary>
    /// 每个区服关闭的功能ID（UiLock 列）
    /// </summary>
    private Dictionary<CAreaServer, List<ushort>> m_dicLockId = new Dictionary<CAreaServer, List<ushort>>();

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        AreaRoot.SetActive(false);
        btn_changeAccount.SetActive(false);
        // Pre-fills the account saved by the last register click; empty on the first run.
        input_account.value = PlayerPrefs.GetString(AccountKey, string.Empty);

        UIEventListener.Get(btn_selectArea).onClick = OnSelectAreaClick;
        UIEventListener.Get(btn_changeAccount).onClick = OnChangeAccountClick;
        UIEventListener.Get(btn_register).onClick = OnRegisterClick;
    }

    void Start()
    {
        // Config.txt 的 ServerIP 是服务器列表的地址
        StartCoroutine(LoadAreaList(GameGlobal.UrlWithRandomSeed(GameGlobal.ServerIP)));
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 服务器列表：第一行说明，第二行列名，之后每行一个区服，列顺序见 ServerElement
    /// </summary>
    private IEnumerator LoadAreaList(string url)
    {
        WWW www = new WWW(url);
        // Waits for the download to finish before parsing.
        yield return www;
        if (www.error != null)
        {
            www.Dispose();
            // On a download error the list stays empty and the confirm button quits through
            // GameMain.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("WRONG"), Language.Get("NETWORK_ERROR"), eMessageButtonType.eConfirmButton);
                MessageWindow.Instance.OnConfirmEvent = new MessageWindow.OnConfirmButton(GameMain.Instance.OnMessageQuitEvent);
            }
            yield break;
        }
        CSVReader reader = new CSVReader(www.text, '\t', 0);
        www.Dispose();

        m_areaList.Clear();
        m_dicLockId.Clear();
        // The index counts rows from 0 and, being a byte, wraps back to 0 after 255.
        byte index = 0;
        while (reader.Next)
        {
            CAreaServer area = new CAreaServer();
            area.index = index++;
            area.name = reader[(int)ServerElement.Name].asString();
            area.ip = reader[(int)ServerElement.Ip].asString();
            area.areaState = (CAreaServer.eAreaState)reader[(int)ServerElement.State].asInt();
            area.verson = reader[(int)ServerElement.Version].asUInt();
            area.port = reader[(int)ServerElement.Port].asInt();
            // 新服作为推荐区服
            area.recommend = (byte)(area.areaState == CAreaServer.eAreaState.NEW ? 1 : 0);
            // Keys are the new CAreaServer objects, so Login can only look up areas taken from
            // this list.
            m_dicLockId.Add(area, reader[(int)ServerElement.UiLock].asUShortList(','));
            m_areaList.Add(area);
        }

        // 默认选中上次登录的区服，其次推荐区服，再次第一个非审核区服
        CAreaServer select = null;
        if (PlayerPrefs.HasKey(GameGlobal.AreaKey))
        {
            // The saved value is "name|ip" as written by Login; only the name part is compared.
            string name = PlayerPrefs.GetString(GameGlobal.AreaKey).Split('|')[0];
            select = m_areaList.Find(a => a.name == name);
        }
        if (select == null)
        {
            select = m_areaList.Find(a => a.recommend != 0);
        }
        if (select == null)
        {
            // If every area is under audit, nothing is selected and Login does nothing until
            // SelectArea is called.
            select = m_areaList.Find(a => a.areaState != CAreaServer.eAreaState.AUDIT);
        }
        if (select != null)
        {
            Single<CAccountData>.Instance.m_selectAreaIndex = select.index;
            SelectArea(select);
        }
        // Runs even when no area was selected, so the SDK login can start before an area exists.
        ChangeAccount();
    }

    /// <summary>
    /// 选择区服
    /// </summary>
    public void SelectArea(CAreaServer area)
    {
        m_selectArea = area;
        lbl_areaName.text = area.name;
    }

    /// <summary>
    /// 重新登录账号：有渠道SDK时由SDK登录（结果经 SDKCallback 交给 Login），否则显示账号面板
    /// </summary>
    public void ChangeAccount()
    {
        btn_selectArea.SetActive(true);
        // With a channel SDK the account panel stays hidden and the SDK login runs instead.
        if (GameMain.GetSDKManager().m_eSDKType != ESDKType.ESDK_None)
        {
            childRoot.SetActive(false);
            GameMain.GetSDKManager().DologinSDK();
            return;
        }
        childRoot.SetActive(true);
        btn_register.SetActive(true);
        btn_changeAccount.SetActive(false);
    }

    /// <summary>
    /// 连接所选区服，发送角色信息请求（账号、令牌、设备号）
    /// </summary>
    public void Login(string userId, string token)
    {
        // Ignored while a request is pending or before any area is chosen.
        if (bSendLogin || m_selectArea == null)
        {
            return;
        }
        // A failed connection only shows a popup; the panels and bSendLogin stay as they were.
        if (!Single<CNetwork>.Instance.Connect(m_selectArea.ip, m_selectArea.port))
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("NETWORK_ERROR"));
            }
            return;
        }
        GameMain.Instance.IsConnected = true;

        // The lock list is replaced, not merged, with the chosen area's ids.
        Single<CUIManager>.Instance.m_listLockId.Clear();
        foreach (ushort id in m_dicLockId[m_selectArea])
        {
            Single<CUIManager>.Instance.m_listLockId.Add(id);
        }
        Single<CAccountData>.Instance.m_stZoneName = m_selectArea.name;
        // Stored as "name|ip", the form LoadAreaList reads back to preselect the area.
        PlayerPrefs.SetString(GameGlobal.AreaKey, m_selectArea.name + "|" + m_selectArea.ip);
        PlayerPrefs.Save();

        childRoot.SetActive(false);
        btn_register.SetActive(false);
        btn_changeAccount.SetActive(true);

        // The server reads user id, token and device id in this order.
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMD_REQ_ROLEINFO);
        msg.SetMsgExtra(0);
        msg.PushUtf8String(userId);
        msg.PushUtf8String(token);
        msg.PushUtf8String(SystemInfo.deviceUniqueIdentifier);
        msg.SendMsgToServer(true, 10f, null);
        bSendLogin = true;
    }

    private void OnSelectAreaClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Opens the area list and hides the current-area button while it is shown.
        AreaRoot.SetActive(true);
        btn_selectArea.SetActive(false);
    }

    private void OnChangeAccountClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        ChangeAccount();
    }

    private void OnRegisterClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Leading and trailing spaces are trimmed; an account that is empty or only spaces shows a
        // message and stops.
        string account = input_account.value.Trim();
        if (string.IsNullOrEmpty(account))
        {
            MGUtility.Message(Language.Get("10844"));
            return;
        }
        // Saved before logging in, so it is pre-filled next time even if the connection fails.
        PlayerPrefs.SetString(AccountKey, account);
        PlayerPrefs.Save();
        // 没有渠道SDK时账号不带令牌
        Login(account, string.Empty);
    }
}
