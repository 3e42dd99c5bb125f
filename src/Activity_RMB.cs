/*
 * Builds the cash-gift panel, with one item cell for each entry of the shared cash-gift table,
 * placed at the position stored in that entry. Send requests the table from the server when it is
 * empty. Otherwise SetUI creates the cells on first use and passes each entry to its cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Activity_RMB : RewardActivityBase 
{
    public static Activity_RMB Instance;

    UILabel m_lbDes;

    GameObject m_root;

    Dictionary<ushort, Activity_RMBItem> m_ObjDic = new Dictionary<ushort,Activity_RMBItem>();

    void Awake()
    {
        Instance = this;
        m_root = MGUtility.GetObj(gameObject, "StretchX");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "StretchX/lb_Des");
    }

    public override void Send(eRewardActivityType type)
    {
        base.Send(type);
        if (Single<RewardActivityAll>.Instance.RMBDic.Count == 0)
        {
            CMsgPacket kMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CASHGIFT_INFO);
            kMsg.SendMsgToServer();
        }
        else
        {
            SetUI();
        }
    }

    public void SetUI()
    {
        CreateCell();
        foreach (KeyValuePair<byte, CRMBBonus> kPair in Single<RewardActivityAll>.Instance.RMBDic)
        {
            m_ObjDic[kPair.Key].SetUI(kPair.Value);
            // The description label is rewritten on each pass, so it ends up showing the last
            // entry's text.
            m_lbDes.text = StringX.GetStringX(kPair.Value.strDes);
        }
    }

    void CreateCell()
    {
        // Cells are created only once, and later calls reuse the cells keyed by bonus ID.
        if (m_ObjDic.Count != 0)
        {
            return;
        }
        GameObject kResObj = Resources.Load("Activity/RMBItem") as GameObject;
        foreach (KeyValuePair<byte, CRMBBonus> kPair in Single<RewardActivityAll>.Instance.RMBDic)
        {
            GameObject kObj = GameObject.Instantiate(kResObj) as GameObject;
            MGUtility.Attach(m_root, kObj);
            m_ObjDic.Add(kPair.Key, kObj.GetComponent<Activity_RMBItem>());
            kObj.transform.localPosition = kPair.Value.v3Pos;
        }
    }

}
