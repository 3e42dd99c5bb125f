/*
 * One day in the login pet reward row. SetUI stores the day's data and fills icon, quality frame
 * and day number; SetState marks the day as claimed from the account's pet-sign bitmap. A click
 * shows the stored pet in LoginPetWindow once that window has finished loading.
 */
using UnityEngine;

/// <summary>
/// 登录送宠物的一天：宠物图标、第几天、是否已领取；点击在窗口中显示这只宠物
/// </summary>
public class LoginPetItem : MonoBehaviour
{
    public UISprite m_spIcon;
    public UISprite m_spQuality;
    public UILabel m_lbDay;
    /// <summary>
    /// 已领取标记
    /// </summary>
    public GameObject m_goState;

    private CLoginPetInfo m_Info;

    void Awake()
    {
        // The handler reads m_Info when clicked, so it always uses the data from the latest SetUI.
        UIEventListener.Get(gameObject).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (LoginPetWindow.Instance != null && LoginPetWindow.Instance.m_bLoadFinish)
            {
                LoginPetWindow.Instance.SetUI(m_Info);
            }
        };
    }

    public void SetUI(CLoginPetInfo info)
    {
        m_Info = info;
        m_lbDay.text = info.btOpenDay.ToString();
        CItem item = Single<GameConfig>.Instance.GetItemInfo(info.ItemId);
        if (item != null)
        {
            m_spIcon.atlas = IConManager.Instance.ItemAtlas;
            m_spIcon.spriteName = item.PictureName;
            // Quality 3 uses the sprite "quality3".
            m_spQuality.spriteName = "quality" + item.btQuality;
        }
        // Also called alone to refresh the claimed marker without resetting the icons.
        SetState();
    }

    /// <summary>
    /// 签到位图中置位的天数即已领取的天数
    /// </summary>
    public void SetState()
    {
        uint petSignMap = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_PetSign);
        // Only the number of set bits counts, not which bits: a map of 0b1011 has 3 bits, so days
        // 1 to 3 are marked.
        m_goState.SetActive(m_Info.btOpenDay <= GameGlobal.BitOnCount(petSignMap));
    }
}
