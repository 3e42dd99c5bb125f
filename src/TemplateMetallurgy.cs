/*
 * Shows the guild donation tiers from GetGuildDonateDic and sends a donation. OnEnable rebuilds
 * one DonateItem per tier each time the panel is shown. Refresh redraws the existing rows. Donate
 * runs three checks in order and, if all pass, sends the request with the donation type as the
 * extra byte.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公会冶炼：列出三档捐献（Donate.txt），点一档捐献
/// </summary>
public class TemplateMetallurgy : MonoBehaviour
{
    public static TemplateMetallurgy Instance
    {
        get;
        private set;
    }

    public UIGrid m_grid;
    public GameObject m_preItem;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        for (int i = m_grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(m_grid.transform.GetChild(i).gameObject);
        }
        foreach (KeyValuePair<eDonateType, CGuildDonate> pair in Single<GameConfig>.Instance.GetGuildDonateDic())
        {
            GameObject go = Instantiate(m_preItem) as GameObject;
            MGUtility.Attach(m_grid.gameObject, go);
            go.GetComponent<DonateItem>().InitData(pair.Value);
        }
        m_grid.Reposition();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Refresh()
    {
        // GetComponentsInChildren without arguments returns only active rows, so inactive rows are
        // not refreshed.
        foreach (DonateItem item in m_grid.GetComponentsInChildren<DonateItem>())
        {
            item.Refresh();
        }
    }

    /// <summary>
    /// 条件不满足、次数用完或钻石不够的不能捐
    /// </summary>
    public void Donate(CGuildDonate donate)
    {
        // A false IsLimit shows the tier's own limit text and stops before the count check.
        if (!donate.IsLimit())
        {
            MGUtility.Message(donate.LimitToString());
            return;
        }
        if (!donate.IsHasCount())
        {
            MGUtility.Message(Language.Get("1660"));
            return;
        }
        // A false IsContribute stops the donation without a message here.
        if (!donate.IsContribute())
        {
            return;
        }
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_DONATE);
        // The request has no body. The donation type is sent only in the extra byte.
        msg.SetMsgExtra((byte)donate.m_DonateType);
        msg.SendMsgToServer();
    }
}
