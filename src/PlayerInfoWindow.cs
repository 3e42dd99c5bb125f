/*
 * Fills the player's details from account data each time the window is enabled, and handles its
 * two buttons. The title button hides the info root and switches the UI state to the title screen.
 * OpenPlayerInofRoot shows the root again, and OnEnable calls it so the window never opens with
 * the root hidden.
 */
using UnityEngine;

/// <summary>
/// 角色详细信息（主界面头像打开）：名字、ID、等级、VIP、战力、经验；称号按钮打开称号界面
/// </summary>
public class PlayerInfoWindow : BaseWindow
{
    public static PlayerInfoWindow Instance
    {
        get;
        private set;
    }

    public GameObject m_rootPlayerInfo;
    public UILabel lbl_name;
    public UILabel lbl_id;
    public UILabel lbl_level;
    public UILabel lbl_vip;
    public UILabel lbl_combat;
    public UILabel lbl_exp;
    public UISlider sld_exp;
    /// <summary>
    /// 称号
    /// </summary>
    public GameObject btn_nickButton;
    public GameObject btn_close;

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        UIEventListener.Get(btn_nickButton).onClick = OnNickButtonClick;
        UIEventListener.Get(btn_close).onClick = OnCloseButtonClick;
    }

    void OnEnable()
    {
        OpenPlayerInofRoot();
        lbl_name.text = Single<CAccountData>.Instance.NickName;
        lbl_id.text = Single<CAccountData>.Instance.m_uiCharID.ToString();
        lbl_level.text = Single<CAccountData>.Instance.m_ucLevel.ToString();
        lbl_vip.text = Single<CAccountData>.Instance.m_ucVIPLevel.ToString();
        // The combat value is formatted with no decimals.
        lbl_combat.text = Single<CAccountData>.Instance.GetCombatValue().ToString("f0");
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
        // When the role has no hero config, the exp label is not updated and keeps its earlier
        // text.
        if (heroInfo != null)
        {
            lbl_exp.text = Single<CAccountData>.Instance.m_uiExp.ToString("f0") + "/" + heroInfo.fLevelUpExp.ToString("f0");
        }
        // 主界面刷新时存下的经验比例
        sld_exp.value = Single<CUIManager>.Instance.cacheExpVal;
        // The title button gets a red point while the new-title list is non-empty.
        HomeWindow.Instance.ShowRedPoint(Single<CUIManager>.Instance.btNewTitleList.Count != 0, btn_nickButton);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 称号界面关闭后重新显示角色信息
    /// </summary>
    public void OpenPlayerInofRoot()
    {
        m_rootPlayerInfo.SetActive(true);
    }

    private void OnNickButtonClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Only the root is hidden, not the window, so the window stays enabled behind the title
        // screen.
        m_rootPlayerInfo.SetActive(false);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_NickName;
    }

    private void OnCloseButtonClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        gameObject.SetActive(false);
    }
}
