/*
 * One donation tier row. Awake finds the labels and the button by child name and wires the button
 * to TemplateMetallurgy's Donate. InitData fills the fixed texts from a CGuildDonate and then
 * calls Refresh. Refresh updates only the count label and the grey state, so it can be called
 * alone after a donation changes the count.
 */
using UnityEngine;

/// <summary>
/// 一档捐献：名字, 花费, 个人/军团/冶炼奖励, 今日次数；次数用完时变灰
/// </summary>
public class DonateItem : MonoBehaviour
{
    public CGuildDonate m_donate;
    private UISprite m_SpriteIcon;
    private UISprite m_SpriteBtn;
    private UILabel m_LabelName;
    private UILabel m_LabelCost;
    private UILabel m_LabelPerson;
    private UILabel m_LabelLegion;
    private UILabel m_LabelMetallurgy;
    private UILabel m_LabelCount;

    void Awake()
    {
        m_SpriteIcon = MGUtility.GetCompt<UISprite>(gameObject, "SpriteIcon");
        m_SpriteBtn = MGUtility.GetCompt<UISprite>(gameObject, "btnDonate");
        m_LabelName = MGUtility.GetCompt<UILabel>(gameObject, "LabelName");
        m_LabelCost = MGUtility.GetCompt<UILabel>(gameObject, "LabelCost");
        m_LabelPerson = MGUtility.GetCompt<UILabel>(gameObject, "LabelPerson");
        m_LabelLegion = MGUtility.GetCompt<UILabel>(gameObject, "LabelLegion");
        m_LabelMetallurgy = MGUtility.GetCompt<UILabel>(gameObject, "LabelMetallurgy");
        m_LabelCount = MGUtility.GetCompt<UILabel>(gameObject, "LabelCount");
        UIEventListener.Get(m_SpriteBtn.gameObject).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // Reads m_donate when clicked, so the click acts on the tier most recently set by
            // InitData.
            TemplateMetallurgy.Instance.Donate(m_donate);
        };
    }

    public void InitData(CGuildDonate donate)
    {
        m_donate = donate;
        m_SpriteIcon.spriteName = m_donate.m_sIcon;
        m_LabelName.text = m_donate.m_DonateName;
        // Only the coin amounts are shown; the currency types of the cost and the personal reward
        // do not appear in these labels.
        m_LabelCost.text = m_donate.m_consume.m_uiCoinNumber.ToString();
        m_LabelPerson.text = "+" + m_donate.m_personReward.m_uiCoinNumber;
        m_LabelLegion.text = "+" + m_donate.m_uiLegionReward;
        m_LabelMetallurgy.text = "+" + m_donate.m_uiMetallurgyReward;
        Refresh();
    }

    public void Refresh()
    {
        // Shows the current count from GetCurrentCount over the total m_btCount, for example 2/5.
        m_LabelCount.text = m_donate.GetCurrentCount() + "/" + m_donate.m_btCount;
        // The button is greyed when IsHasCount reports no count left, and restored when it does.
        ColorEffect.changeGrey(m_SpriteBtn, !m_donate.IsHasCount());
    }
}
