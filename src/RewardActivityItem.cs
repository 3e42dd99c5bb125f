/*
 * Shows one activity entry in the reward list and handles its clicks. InitData copies an item's
 * sprite name and label onto the widgets and keeps the item. The click handler registered in Awake
 * plays the button sound. For three activity types it then clears a one-shot red-dot flag on
 * ActivityUtility and refreshes that entry's dot, and finally it passes the type to
 * RewardActivityWindow to select it.
 */
using UnityEngine;

/// <summary>
/// 这是单个活动的实体，其中要包括所有活动的对应的点击响应，并显示在lable上
/// </summary>
public class RewardActivityItem : MonoBehaviour
{
    public UISprite sptBg;
    public UILabel m_labName;
    public GameObject m_objHighBg;


    public RewardItemBase m_rewardItemBase;
    // Use this for initialization
    void Awake()
    {
        // The handler reads m_rewardItemBase without a null check, so InitData must have given
        // this item its data before it can be clicked.
        UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic((int)WindowMusicResource.audio_button_button, false, MusicTag.button);
            if (m_rewardItemBase.type == eRewardActivityType.eBET_VipWelfare)
            {
                // The flag is cleared before ShowRed runs again, so the ShowRed overrides that
                // report this flag now turn the dot off; later clicks find it false and skip the
                // refresh.
                if (Single<ActivityUtility>.Instance.m_bShowVipWealfareRed)
                {
                    Single<ActivityUtility>.Instance.m_bShowVipWealfareRed = false;
                    RewardItemBase rewardItemBase = Single<ActivityUtility>.Instance.GetInfo(m_rewardItemBase.type);
                    if (rewardItemBase != null)
                    {
                        rewardItemBase.ShowRed();
                    }
                }
            }
            //限购礼包红点
            else if (m_rewardItemBase.type == eRewardActivityType.eRAT_LimitPurchase)
            {
                if (Single<ActivityUtility>.Instance.m_bShowLimitPurchaseRed)
                {
                    Single<ActivityUtility>.Instance.m_bShowLimitPurchaseRed = false;
                    RewardItemBase rewardItemBase = Single<ActivityUtility>.Instance.GetInfo(m_rewardItemBase.type);
                    if (rewardItemBase != null)
                    {
                        rewardItemBase.ShowRed();
                    }
                }
            }
            //限时活动
            else if (m_rewardItemBase.type == eRewardActivityType.eBET_TimedRate)
            {
                // Unlike the other two branches, the timed-rate dot is only cleared while
                // GetTimedRateState reports true.
                if (Single<ActivityUtility>.Instance.m_bShowTimedRateRed && Single<ActivityUtility>.Instance.GetTimedRateState())
                {
                    Single<ActivityUtility>.Instance.m_bShowTimedRateRed = false;
                    RewardItemBase rewardItemBase = Single<ActivityUtility>.Instance.GetInfo(m_rewardItemBase.type);
                    if (rewardItemBase != null)
                    {
                        rewardItemBase.ShowRed();
                    }
                }
            }

            RewardActivityWindow.Instance.OnSelectItem(m_rewardItemBase.type);
        };
    }

    void OnDestroy()
    {
        UIEventListener.Get(gameObject).onClick = null;
    }

    public void InitData(RewardItemBase rewardItemBase)
    {
        // Null input is logged and ignored, leaving the previous item and widgets in place.
        if (rewardItemBase == null)
        {
            Debug.Log("empty");
            return;
        }
        m_rewardItemBase = rewardItemBase;
        sptBg.spriteName = m_rewardItemBase.sptName;
        m_labName.text = m_rewardItemBase.lblName;
    }
}
