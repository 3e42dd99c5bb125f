/*
 * Shows one chapter reward chest. InitUI picks the chest sprite from the slot index and a status,
 * and toggles the opened marker and the can-open effect. A click on a chest that is not opened
 * fills and opens the shared award window with this chest's award id, its star requirement and the
 * chapter's current and total stars.
 */
using System;
using UnityEngine;

/// <summary>
/// 宝箱Icon显示
/// </summary>
public class ChestsICon : MonoBehaviour
{
    public UISprite ChestsIConSprite; //宝箱Icon
    public UILabel ChestsStarLabel; //通过此奖励箱子需要的总星数
    public GameObject ChestsButton; //宝箱状态Icon(已开启)
    public GameObject ChestsEffectsObj; //普通宝箱特效
    public ushort usAwardId; //奖励ID
    public byte StarCount; //星星数量
    public int index; //箱子Index
    string cacheChestsIConSpriteName;
    bool isOPen;
    eChestStatus flag;

    public void InitUI(eChestStatus state)
    {
        flag = state;
        if (state == eChestStatus.eCS_Opened)
        {
            // Sprite names count from one: index 0 gives "Ches1_a" when opened and "Ches1"
            // otherwise.
            ChestsIConSprite.spriteName = "Ches" + (index + 1) + "_a";
        }
        else
        {
            ChestsIConSprite.spriteName = "Ches" + (index + 1);
        }
        IConManager.Instance.ChangeSpt("ChesButton", ref ChestsButton);
        // Only one of these can be active: the marker for opened, the effect for can-open, and
        // neither for any other status.
        ChestsButton.SetActive(state == eChestStatus.eCS_Opened);
        ChestsEffectsObj.SetActive(state == eChestStatus.eCS_CanOpen);
    }

    /// <summary>
    /// 宝箱点击事件
    /// </summary>
    void OnClick()
    {
        // The status saved by the last InitUI decides this, so InitUI must run before clicks are
        // handled.
        if (flag == eChestStatus.eCS_Opened)
        {
            return;
        }
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_ChestAwardView;
        TaskAwardWindow.Instance.taskId = usAwardId;
        TaskAwardWindow.Instance.SetTitleName(
            Single<CUIManager>.Instance.localText(1160,
                new string[] { StarCount.ToString(), ChapterWindow.Instance.getCurrnetChapterStar.ToString(), ChapterWindow.Instance.StarTotal.ToString() }));
        UIEventListener.Get(TaskAwardWindow.Instance.BottomCloseButton).onClick = TaskAwardWindow.Instance.OnGetAwardButtonEvent;
        // The same saved status and the slot index go to the award window, which then loads this
        // chest's items.
        TaskAwardWindow.Instance.OnLoadMapChestsAwardItem(flag, index, true);
    }

    private void ClearReference()
    {
        ChestsIConSprite = null;
        ChestsStarLabel = null;
    }

    void OnDestroy()
    {
        ClearReference();
    }
}
