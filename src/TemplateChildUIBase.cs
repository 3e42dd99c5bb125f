/*
 * Hosts one guild child panel at a time and closes as a whole. ShowGuildChildUI activates only the
 * child under m_rootChild whose name equals the ChildType name. For InviteFriend or Welfare it
 * also fills the matching grid from its prefab. Instance points at the live container and is
 * cleared on destroy only if it still refers to this object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公会功能和邀请好友的子界面容器：按 ChildType 显示同名的子面板，关闭时销毁自身
/// </summary>
public class TemplateChildUIBase : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until a container has been created.
    /// </summary>
    public static TemplateChildUIBase Instance
    {
        get;
        private set;
    }

    public GameObject m_btnClose;
    /// <summary>
    /// 子面板的父物体，子面板以 ChildType 的名字命名
    /// </summary>
    public Transform m_rootChild;
    public UIGrid m_gridInviteFriend;
    public GameObject m_preInviteFriendItem;
    public UIGrid m_gridWelfare;
    public GameObject m_preWelfareItem;

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(m_btnClose).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            // The close button destroys the whole container, not just the visible child panel.
            HideGuildChildBaseUI();
        };
    }

    void OnDestroy()
    {
        // Clears Instance only if it still points at this object, so destroying an older container
        // does not drop a newer one.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ShowGuildChildUI(ChildType childType)
    {
        string name = childType.ToString();
        for (int i = 0; i < m_rootChild.childCount; i++)
        {
            Transform child = m_rootChild.GetChild(i);
            // Every child whose name differs is hidden. If no child matches the enum name, nothing
            // stays visible.
            child.gameObject.SetActive(child.name == name);
        }
        // Other child types only change visibility and create no rows.
        if (childType == ChildType.InviteFriend)
        {
            CreateInviteFriend();
        }
        else if (childType == ChildType.Welfare)
        {
            CreateWelfare();
        }
    }

    public void HideGuildChildBaseUI()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 好友列表，点击一行把好友交给远征或末日之战
    /// </summary>
    private void CreateInviteFriend()
    {
        // One row is created per FriendTipList entry in dictionary order. Rows are added to the
        // grid without removing existing ones.
        foreach (KeyValuePair<uint, SMsgS2CFriendTip> pair in Single<CAccountData>.Instance.FriendTipList)
        {
            GameObject go = Instantiate(m_preInviteFriendItem) as GameObject;
            MGUtility.Attach(m_gridInviteFriend.gameObject, go);
            go.GetComponent<TemplateInviteFriendItem>().SetFriendInfo(pair.Value);
        }
        // Lays out the new rows after all of them have been attached.
        m_gridInviteFriend.Reposition();
    }

    /// <summary>
    /// 公会福利列表
    /// </summary>
    private void CreateWelfare()
    {
        // One row is created per m_WelfareDic entry, and the grid is laid out afterwards.
        foreach (KeyValuePair<eWellfareType, Welfare> pair in Single<GameConfig>.Instance.m_WelfareDic)
        {
            GameObject go = Instantiate(m_preWelfareItem) as GameObject;
            MGUtility.Attach(m_gridWelfare.gameObject, go);
            go.GetComponent<TemplateWelfare>().Set(pair.Value);
        }
        m_gridWelfare.Reposition();
    }
}
