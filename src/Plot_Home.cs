/*
 * Drives the home screen's plot-task UI from the account's current plot task ID, which is looked
 * up fresh on each use. SetHomeUI shows the tracking bar only when that task exists. NPC chat
 * icons call SetChatUI, which records in m_bSubmit whether the dialog is for submitting;
 * OnChatClick reads that flag to decide whether to request the reward. Head icons for NPCs and
 * players are created inactive under m_rootHead and handed to the character objects.
 */
using UnityEngine;

/// <summary>
/// 主界面的剧情任务：任务追踪栏、NPC 头顶的对话图标、其他玩家头顶的气泡和 NPC 对话框
/// </summary>
public class Plot_Home : MonoBehaviour
{
    public static Plot_Home Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// 任务追踪栏，点击寻路到交任务的 NPC
    /// </summary>
    public GameObject m_rootTask;
    public UILabel m_lbTaskName;
    /// <summary>
    /// 头顶图标的父物体
    /// </summary>
    public GameObject m_rootHead;
    public GameObject m_preChat;
    public GameObject m_preBubble;
    /// <summary>
    /// 其他玩家的操作菜单
    /// </summary>
    public GameObject m_preBoxMenu;
    /// <summary>
    /// NPC 对话框
    /// </summary>
    public GameObject m_rootChat;
    public UILabel m_lbNpcName;
    public UILabel m_lbChat;
    public GameObject m_btnChat;

    /// <summary>
    /// True only while the open dialog is a submit dialog; SetChatUI sets it and OnChatClick reads
    /// it.
    /// </summary>
    private bool m_bSubmit;

    void Awake()
    {
        Instance = this;
        // The dialog starts hidden; only SetChatUI opens it.
        m_rootChat.SetActive(false);
        UIEventListener.Get(m_rootTask).onClick = OnTaskClick;
        UIEventListener.Get(m_btnChat).onClick = OnChatClick;
    }

    void OnEnable()
    {
        SetHomeUI();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 刷新任务追踪栏
    /// </summary>
    public void SetHomeUI()
    {
        CPlotTastInfo info = Single<GameConfig>.Instance.GetPlotTaskInfo(Single<CAccountData>.Instance.m_CurrentPlotTaskID);
        m_rootTask.SetActive(info != null);
        if (info != null)
        {
            m_lbTaskName.text = StringX.GetStringX(info.strName);
        }
    }

    /// <summary>
    /// 打开 NPC 对话框：bAccept 为 true 显示接任务的对话，false 显示交任务的对话
    /// </summary>
    public void SetChatUI(CNPC npc, bool bAccept)
    {
        CPlotTastInfo info = Single<GameConfig>.Instance.GetPlotTaskInfo(Single<CAccountData>.Instance.m_CurrentPlotTaskID);
        // With no current task, the dialog is not opened and m_bSubmit keeps its previous value.
        if (info == null)
        {
            return;
        }
        m_bSubmit = !bAccept;
        m_rootChat.SetActive(true);
        m_lbNpcName.text = StringX.GetStringX(npc.Name);
        m_lbChat.text = StringX.GetStringX(bAccept ? info.strAcceptContent : info.strSubmitContent);
    }

    /// <summary>
    /// NPC 头顶的对话图标，点击打开对话框
    /// </summary>
    public void CreateChatUI(CCityCharacter npc)
    {
        GameObject go = Instantiate(m_preChat) as GameObject;
        MGUtility.Attach(m_rootHead, go);
        // The icon is stored on the character while inactive; this method does not show it.
        go.SetActive(false);
        npc.PlotChat = go;
        UIEventListener.Get(go).onClick = (obj) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            CPlotTastInfo info = Single<GameConfig>.Instance.GetPlotTaskInfo(Single<CAccountData>.Instance.m_CurrentPlotTaskID);
            // The submit dialog is chosen only when a task exists and this NPC is its submit NPC.
            // Every other case asks for the accept dialog, and SetChatUI opens nothing anyway when
            // there is no task.
            SetChatUI(npc.NpcInfo, info == null || info.usSubmitNPC != npc.NpcInfo.uiID);
        };
    }

    /// <summary>
    /// 其他玩家头顶的气泡，点击打开玩家菜单
    /// </summary>
    public void CreatePlayerUI(CCityCharacter player)
    {
        GameObject go = Instantiate(m_preBubble) as GameObject;
        MGUtility.Attach(m_rootHead, go);
        go.SetActive(false);
        player.PlayerBubble = go;
        UIEventListener.Get(go).onClick = (obj) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // Each click creates a new menu under this object and passes it the clicked player.
            GameObject menu = Instantiate(m_preBoxMenu) as GameObject;
            MGUtility.Attach(gameObject, menu);
            menu.GetComponent<BoxMenuUI>().SetInfo(player);
        };
    }

    private void OnTaskClick(GameObject go)
    {
        CPlotTastInfo info = Single<GameConfig>.Instance.GetPlotTaskInfo(Single<CAccountData>.Instance.m_CurrentPlotTaskID);
        if (info == null)
        {
            return;
        }
        CNPC npc = Single<GameConfig>.Instance.GetNpcInfo(info.usSubmitNPC);
        if (npc == null)
        {
            return;
        }
        // The click sound plays only after both the task and its submit NPC are found; the main
        // role then walks to the NPC's position.
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<CCityManager>.Instance.MainRole.Move(npc.vPos, eClickBtnMove.Npc);
    }

    /// <summary>
    /// 交任务时领取剧情任务奖励
    /// </summary>
    private void OnChatClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        m_rootChat.SetActive(false);
        // Closing an accept dialog sends nothing.
        if (!m_bSubmit)
        {
            return;
        }
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CHAIN_TASK_BONUS);
        msg.PushU16(Single<CAccountData>.Instance.m_CurrentPlotTaskID);
        msg.SendMsgToServer();
    }
}
