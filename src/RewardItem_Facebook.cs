/*
 * Describes the Facebook share activity for the reward window: its type, sprite, localized name,
 * and the ShareRoot prefab path that the window loads the panel from.
 */
using UnityEngine;

public class RewardItem_Facebook : RewardItemBase
{
    public RewardItem_Facebook()
    {
        type = eRewardActivityType.eBET_Facebook;
        sptName = "huodong_xshd";
        lblName = Language.Get("FACEBOOK");
        path = "Activity/ShareRoot";

    }
    public override bool ShowRed()
    {
        // The red point turns on and true is returned as soon as any share entry is not yet
        // collected. With no entries, or all of them collected, the point turns off and false is
        // returned. The home button is touched only when both it and HomeWindow exist.
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        foreach(var item in Single<RewardActivityAll>.Instance.ShareInfoDic)
        {
            if(Single<ActivityUtility>.Instance.GetShareState(item.Value) != eTaskState.AlreadyGet)
            {
                if (HomeWindow.Instance != null && btn != null)
                {
                    HomeWindow.Instance.ShowRedPoint(true,btn);
                }
                return true;
            }
        }
        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false,btn);
        }
        return false;
        

    }

}
