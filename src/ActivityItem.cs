/*
 * Shows one activity chest and wires its click to the shared award window. Awake must run before
 * SetUI, because it finds every child widget that SetUI uses. SetUI turns the task's state into a
 * chest status, which picks the closed or opened art and the glow. It also shows the player's
 * liveness against the chest's threshold. The window's close button later either just closes the
 * window or asks the server for the award.
 */
using UnityEngine;

public class ActivityItem : MonoBehaviour {

    private UISprite m_spOpen;
    private UISprite m_spClose;

    private GameObject m_goState;
    private UILabel m_lbScore;
    private GameObject m_goEffect;

    CTaskInfo m_ItemInfo;

    private eChestStatus flag;

	// Use this for initialization
	void Awake () {

        m_spOpen = MGUtility.GetCompt<UISprite>(gameObject, "sp_Open");
        m_spClose = MGUtility.GetCompt<UISprite>(gameObject, "sp_Close");
        m_goState = MGUtility.GetObj(gameObject, "sp_State");
        m_lbScore = MGUtility.GetCompt<UILabel>(gameObject, "lb_Score");
        m_goEffect = MGUtility.GetObj(gameObject, "Effect");

        IConManager.Instance.ChangeSpt("ChesButton", ref m_goState);
	}

    public void SetUI(CTaskInfo item, byte index)
    {
        eTaskState state = Single<TaskUtility>.Instance.GetTaskState(item);

        // Slots 3 and 4 swap art and every other index maps to itself, so index 3 loads Ches4 and
        // Ches4_a.
        byte i = (index == 3 ? (byte)4 : (index == 4 ? (byte)3 : index));

        m_ItemInfo = item;
        // The task state is reinterpreted as a chest status by numeric value, so both enums must
        // keep matching values.
        flag = (eChestStatus)(byte)state;
        m_spOpen.spriteName = string.Format("Ches{0}_a", i);
        m_spClose.spriteName = string.Format("Ches{0}", i);

        m_spOpen.gameObject.SetActive(flag == eChestStatus.eCS_Opened);
        m_goState.SetActive(flag == eChestStatus.eCS_Opened);
        m_spClose.gameObject.SetActive(flag == eChestStatus.eCS_CanOpen || flag == eChestStatus.eCS_Close);

        m_lbScore.text = string.Format(Language.Get("20284"), Single<CAccountData>.Instance.m_usLiveness, item.Param1);
        m_goEffect.SetActive(flag == eChestStatus.eCS_CanOpen);

        // Assigning with = replaces the handler from any earlier SetUI; the closure reads the flag
        // field at click time and keeps this call's item.
        UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(31, false, MusicTag.button);
            Single<CUIManager>.Instance.UIState = eUIState.eUI_ChestAwardView;

            TaskAwardWindow.Instance.SetItemMapDic(item.uiGold, item.uiGem, 0u, item.ItemDic);
            TaskAwardWindow.Instance.SetTitleName(Language.Get("20285"));
            TaskAwardWindow.Instance.OnLoadMapChestsAwardItem(flag, 0, false);

            UIEventListener.Get(TaskAwardWindow.Instance.BottomCloseButton).onClick = delegate (GameObject a)
            {
                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

                // Example: liveness 40 against a threshold of 60 only closes the window; at 60 or
                // more on an unopened chest, the claim request for item.usID is sent instead.
                if (flag == eChestStatus.eCS_Opened || Single<CAccountData>.Instance.m_usLiveness < item.Param1)
                {
                    TaskAwardWindow.Instance.Close();
                }
                else
                {
                    CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_APPLY_AWARD);
                    packet.PushU16(item.usID);
                    packet.SendMsgToServer(true, 10f);
                }
            };
        };
        
    }
}
