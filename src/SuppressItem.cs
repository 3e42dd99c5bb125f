/*
 * Draws one suppression dungeon row. It shows the icon, today's play count against the limit, and
 * the personal reward list, and greys the background once the limit is reached. Clicking the
 * background passes this item to TemplateSuppress.Instance.Select, so that panel must exist.
 */
using UnityEngine;

/// <summary>
/// 一个降魔副本：图标, 今日次数, 个人奖励；次数用完时变灰
/// </summary>
public class SuppressItem : MonoBehaviour
{
    public CGuildSuppressData m_data;
    private UISprite m_SpriteBg;
    private UISprite m_SpriteIcon;
    private UILabel m_LabelCount;
    private UILabel m_LabelReward;

    void Awake()
    {
        m_SpriteBg = MGUtility.GetCompt<UISprite>(gameObject, "_Bg");
        m_SpriteIcon = MGUtility.GetCompt<UISprite>(gameObject, "SpriteIcon");
        m_LabelCount = MGUtility.GetCompt<UILabel>(gameObject, "LabelCount");
        m_LabelReward = MGUtility.GetCompt<UILabel>(gameObject, "LabelReward");
        UIEventListener.Get(m_SpriteBg.gameObject).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            TemplateSuppress.Instance.Select(this);
        };
    }

    public void InitData(CGuildSuppressData data)
    {
        m_data = data;
        m_SpriteIcon.spriteName = m_data.m_sIcon;
        // The scene gets a zero count entry if it has none, so the indexer below always finds a
        // value.
        if (!Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(m_data.m_usSceneID))
            Single<CAccountData>.Instance.m_EctypeCountMap.Add(m_data.m_usSceneID, 0);
        byte btCount = Single<CAccountData>.Instance.m_EctypeCountMap[m_data.m_usSceneID];
        // Shows the count as used/limit. For example, 2 of 3 plays shows "2/3".
        m_LabelCount.text = btCount + "/" + m_data.m_btCount;
        string reward = string.Empty;
        foreach (SItemCountInfo info in m_data.PresonReward)
        {
            // Each reward is written as a name, " x" and the count, followed by a space. For
            // example, two rewards give "A x1 B x5 ".
            reward += StringX.GetStringX(Single<GameConfig>.Instance.GetItemInfo(info.usItemId).sName) + " x" + info.usCount + " ";
        }
        // Trim removes the trailing space left by the last reward.
        m_LabelReward.text = reward.Trim();
        // The row turns grey once plays reach or exceed the limit, so 3/3 is greyed.
        ColorEffect.changeGrey(m_SpriteBg, btCount >= m_data.m_btCount);
    }
}
