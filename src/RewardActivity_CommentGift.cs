/*
 * Shows the rewards for leaving a store review and lets the player claim them. The comment button
 * first requests the review bonus from the server and then opens the configured store URL. Send
 * loads the bonus list from the server when the RewardActivityAll cache is empty; otherwise SetUI
 * draws it, reusing one icon per item id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// 给好评活动领取奖励
/// </summary>
public class RewardActivity_CommentGift : RewardActivityBase
{
    public static  RewardActivity_CommentGift Instance;
    public AwardIcon m_AwardIcon;

    private GameObject m_btnComment;
    private UIGrid m_grid;

    private Dictionary<ushort, GameObject> m_objDic = new Dictionary<ushort, GameObject>();

    private void Awake()
    {
        Instance = this;
        m_btnComment = MGUtility.GetObj(gameObject, "btn_Comment");
        m_grid = MGUtility.GetCompt<UIGrid>(gameObject, "Grid");
        UIEventListener.Get(m_btnComment).onClick = OnbtnCommentClick;
    }

    private void OnbtnCommentClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The bonus request goes out before the store page opens.
        SendMsg();
        Application.OpenURL(Single<GameConfig>.Instance.APPStoreURL);
    }

    void SendMsg()
    {
        CMsgPacket _Packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_OPINION_BONUS);
        _Packet.SendMsgToServer(true, 10f, null);
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.commentBonusDic.Count == 0)
        {
            CMsgPacket _Packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_OPINION_INFO);
            _Packet.SendMsgToServer(true, 10f, null);
        }
        else
        {
            SetUI();
        }

    }
    public void SetUI()
    {
        // All icons are hidden first, so items no longer in the cached list stay hidden while the
        // rest are shown again.
        hideDic();
        foreach (var item in Single<RewardActivityAll>.Instance.commentBonusDic)
        {
            if (m_objDic.ContainsKey(item.Key) == false)
            {
                CItem _CItem = Single<GameConfig>.Instance.GetItemInfo(item.Key);
                // Item ids with no config entry are skipped and get no icon.
                if (_CItem == null)
                {
                    continue;
                }
                // Icons are cloned from the m_AwardIcon template and pooled in m_objDic by item
                // id.
                AwardIcon _AwardIcon = (AwardIcon)GameObject.Instantiate(m_AwardIcon);
                _AwardIcon.InitICon(_CItem, false, false, item.Value);
                MGUtility.Attach(m_grid.gameObject, _AwardIcon.gameObject);
                m_objDic.Add(item.Key, _AwardIcon.gameObject);
            }
            else
            {
                CItem _CItem = Single<GameConfig>.Instance.GetItemInfo(item.Key);
                if (_CItem == null)
                {
                    continue;
                }
                m_objDic[item.Key].gameObject.SetActive(true);
                m_objDic[item.Key].GetComponent<AwardIcon>().InitICon(_CItem, false, false, item.Value);

            }
        }


        // The grid repositions on its next update, after every icon has been set.
        m_grid.repositionNow = true;
    }
    /// <summary>
    /// 隐藏所有物品图标
    /// </summary>
    private void hideDic()
    {
        foreach (var kv in m_objDic)
        {
            kv.Value.SetActive(false);
        }
    }


    void OnDestroy()
    {
        UIEventListener.Get(m_btnComment).onClick = null;
        m_AwardIcon = null;
        m_btnComment = null;
        m_grid = null;

        foreach (var child in m_objDic)
        {
            // Pooled icons are destroyed at once, since their keys are cleared right after.
            DestroyImmediate(child.Value);
        }
        m_objDic.Clear();
    }
    
}
