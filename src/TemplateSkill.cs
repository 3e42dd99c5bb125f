/*
 * Builds and drives the guild skill panel. Awake registers the static Instance, caches widgets and
 * creates one GuildSkillItem cell per skill type, preferring the skill from the account's
 * m_SkillArray over the config entry. OnSelect records a cell's data, redraws the detail area
 * through SetUI and moves the selection effect under that cell. The level-up button checks the
 * guild-level limit, the activity balance and the last config level before sending
 * SMsgC2SGuildSkill. Refresh applies the result by redrawing the removed skill's cell with the
 * added skill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TemplateSkill : MonoBehaviour
{
    public static TemplateSkill Instance;


    private GuildSkillData m_SelectData = null;

    private GameObject m_obj;
    private GameObject m_btnLevelUp;

    private UISprite m_spIcon;

    private UILabel m_lbName;
    private UILabel m_lbLevel;
    private UILabel m_lbDes;
    private UILabel m_lbMaterial;
    private UILabel m_lbContribute;

    private ScrollExtend m_ScrollView;
    private UIGrid m_gridSkill;

    private GameObject m_effectLvUp;
    private GameObject m_effectSelect;


    /// <summary>
    /// Cells keyed by skill type. They are filled once in CreateSkillCell, and both OnEnable and
    /// Refresh look cells up by type.
    /// </summary>
    private Dictionary<UInt16, GuildSkillItem> m_SkillItemDic = new Dictionary<ushort, GuildSkillItem>();
    void Awake()
    {
        Instance = this;
        Init();
        CreateSkillCell();
    }
    private void CreateSkillCell()
    {
        GameObject AppyCell = Resources.Load("Guild/Item/GuildSkillItem") as GameObject;
        // Maps skill type to the data a cell shows. If m_SkillArray holds two known skills of the
        // same type, the second Add throws.
        Dictionary<UInt16, GuildSkillData> m_Dic = new Dictionary<UInt16, GuildSkillData>();
        foreach (var it in Single<CAccountData>.Instance.m_SkillArray)
        {
            if (Single<GameConfig>.Instance.m_dicGuildSkillData.ContainsKey(it))
            {
                var Data = Single<GameConfig>.Instance.GetGuildSkillData(it);
                if (Data == null)
                {
                    continue;
                }
                m_Dic.Add(Data.usSkillType, Data);
            }
        }
        // This second pass fills every type the account has not learned with config data. The
        // first config entry met for a type wins, because later ones hit the ContainsKey skip.
        foreach (var kvp in Single<GameConfig>.Instance.m_dicGuildSkillData)
        {
            if (m_Dic.ContainsKey(kvp.Value.usSkillType))
            {
                continue;
            }
            m_Dic.Add(kvp.Value.usSkillType, kvp.Value);
        }
        // Types are visited as 1 to Count in ascending order. For example, types {1,2,3} give
        // three cells, while types {1,2,5} give cells only for 1 and 2, because Count is 3 and the
        // loop ends at 3.
        for (UInt16 i = 1; i <= m_Dic.Count; ++i)
        {
            if (!m_Dic.ContainsKey(i))
            {
                continue;
            }
            GameObject item = Instantiate(AppyCell) as GameObject;
            GuildSkillItem info = item.GetComponent<GuildSkillItem>();
            MGUtility.Attach(m_gridSkill.gameObject, item);
            info.SetUI(m_Dic[i]);

            m_SkillItemDic.Add(i, info);
        }
    }
    void Start()
    {

    }
    void OnEnable()
    {
        // Selects the first cell found counting up from type 1, then stops. With no cells nothing
        // is selected and m_SelectData keeps its previous value.
        for (UInt16 i = 1; i <= m_SkillItemDic.Count; i++)
        {
            if (!m_SkillItemDic.ContainsKey(i))
            {
                continue;
            }

            OnSelect(m_SkillItemDic[i]);
            break;
        }
    }
    void OnDestroy()
    {
        Clear();
    }

    private void SetUI()
    {
        m_spIcon.atlas = IConManager.Instance.UIAtlas;
        m_spIcon.spriteName = m_SelectData.strSkillIcon;
        m_lbName.text = StringX.GetStringX(m_SelectData.strSkillName);
        // The guild's current level picks a CGuildData whose m_skillDic gives a limit value per
        // skill type. That value is shown as the second number in the level text and checked again
        // on level-up.
        CGuildData tmpGuildData = Single<GameConfig>.Instance.GetGuildData((byte)Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel);
        // If the guild data or the type's entry is missing, SetUI returns early. The level,
        // description and cost labels then keep the previous selection's text, though the icon and
        // name are already updated.
        if (tmpGuildData == null)
        {
            return;
        }
        if (!tmpGuildData.m_skillDic.ContainsKey((byte)m_SelectData.usSkillType))
        {
            return;
        }
        int iTid = tmpGuildData.m_skillDic[(byte)m_SelectData.usSkillType];
        m_lbLevel.text = string.Format(Language.Get("10861"), m_SelectData.usSkillLevel, iTid);
        CSkillInfo tinfo = Single<CSkillManager>.Instance.GetSkillInfo(m_SelectData.usSkillID);
        if (tinfo == null)
        {
            return;
        }
        m_lbDes.text = StringX.GetStringX(tinfo.Introduction);
        m_lbMaterial.text = m_SelectData.uilCostActivity.ToString();
        // Shows the account's current guild-activity coin balance next to the cost.
        m_lbContribute.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity].ToString();
    }
    public void Refresh(SMsgS2CGuildSkill guildSkill)
    {
        // Switching the effect off and then on restarts it on every Refresh, even when the lookup
        // below fails.
        m_effectLvUp.SetActive(false);
        m_effectLvUp.SetActive(true);
        // The message names the skill removed and the skill added. The cell is found by the
        // removed skill's type and redrawn with the added skill.
        GuildSkillData data = Single<GameConfig>.Instance.GetGuildSkillData(guildSkill.usRemoveSkillID);
        GuildSkillData adddata = Single<GameConfig>.Instance.GetGuildSkillData(guildSkill.usAddSkillID);
        if (data == null || adddata == null)
        {
            return;
        }
        if (!m_SkillItemDic.ContainsKey(data.usSkillType))
        {
            return;
        }
        m_SkillItemDic[data.usSkillType].SetUI(adddata);
        OnSelect(m_SkillItemDic[data.usSkillType]);
    }
    public void OnSelect(GuildSkillItem item)
    {
        // This compares references, so reselecting the same data object is a no-op. The new
        // adddata object passed in from Refresh therefore still triggers a redraw.
        if (m_SelectData == item.m_Data)
        {
            return;
        }
        m_SelectData = item.m_Data;
        SetUI();
        // Reparenting moves the single selection effect onto the chosen cell, placed at that
        // cell's origin.
        m_effectSelect.transform.parent = item.transform;
        m_effectSelect.transform.localPosition = Vector3.zero;
    }
    void onClickbtnLevelUp(GameObject go)
    {
        if (m_SelectData == null)
        {
            return;
        }
        CGuildData tmpGuildData = Single<GameConfig>.Instance.GetGuildData((byte)Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel);
        if (tmpGuildData == null)
        {
            return;
        }
        if (!tmpGuildData.m_skillDic.ContainsKey((byte)m_SelectData.usSkillType))
        {
            return;
        }
        // Worked example with iTid 5: level 6 shows message 2161, level 5 shows message 2162, and
        // level 4 continues to the cost check.
        int iTid = tmpGuildData.m_skillDic[(byte)m_SelectData.usSkillType];
        if (m_SelectData.usSkillLevel > iTid)
        {
            MGUtility.Message(Language.Get("2161"));
            return;
        }
        if (m_SelectData.usSkillLevel == iTid)
        {
            MGUtility.Message(Language.Get("2162"));
            return;
        }
        // The balance must be at least uilCostActivity; an equal balance is enough.
        if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity] < m_SelectData.uilCostActivity)
        {
            MGUtility.Message(Language.Get("2160"));
            return;
        }
        if (!Single<GameConfig>.Instance.m_dicGuildTypeSkillData.ContainsKey(m_SelectData.usSkillType))
        {
            return;
        }
        if (Single<GameConfig>.Instance.m_dicGuildTypeSkillData[m_SelectData.usSkillType].Count == 0)
        {
            return;
        }
        // iCount indexes the last entry in the type's config list. A selected level above that
        // entry's level stops without any message.
        int iCount = Single<GameConfig>.Instance.m_dicGuildTypeSkillData[m_SelectData.usSkillType].Count - 1;
        if (m_SelectData.usSkillLevel > Single<GameConfig>.Instance.m_dicGuildTypeSkillData[m_SelectData.usSkillType][iCount].usSkillLevel)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(4, false, MusicTag.button);
        // Only the skill id is sent and no local state changes here. The panel changes once
        // Refresh is called with the result.
        new SMsgC2SGuildSkill() { usSkillID = m_SelectData.usSkillID }.SerializeSend(0);
    }
    void Init()
    {
        m_obj = gameObject;
        m_btnLevelUp = MGUtility.GetObj(m_obj, "MainWidget/btnLevelUp");
        m_lbName = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/lbName");
        m_lbLevel = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/lbLevel");
        m_lbDes = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/lbDes");
        m_lbMaterial = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/lbMaterial");
        m_lbContribute = MGUtility.GetCompt<UILabel>(m_obj, "MainWidget/lbContribute");
        m_spIcon = MGUtility.GetCompt<UISprite>(m_obj, "MainWidget/spIcon");

        m_ScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "ScrollView");
        m_gridSkill = MGUtility.GetCompt<UIGrid>(m_obj, "ScrollView/Stretch/Grid");

        m_effectLvUp = MGUtility.GetObj(gameObject, "MainWidget/Fire_UI_shengjichenggong");
        m_effectSelect = MGUtility.GetObj(gameObject, "MainWidget/Keep_UI_xuanze02");

        UIEventListener.Get(m_btnLevelUp).onClick = onClickbtnLevelUp;
    }
    void Clear()
    {
        UIEventListener.Remove(m_btnLevelUp);
        m_btnLevelUp = null;
    }
}
