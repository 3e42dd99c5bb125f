/*
 * One purchasable VIP welfare row. SetUI stores the entry, shows its name and gem cost, reads the
 * state from ActivityUtility and hides the button once claimed. A click in the claimable state
 * asks for confirmation of the gem cost through MGUtility.BuyTips and sends the purchase request
 * with the entry's index inside the callback. In any other state it switches to the top-up screen
 * and shows a hint whose cancel button hides that window.
 */
using UnityEngine;

public class Activity_VipWelfareItem : MonoBehaviour
{
    private UILabel m_lbName;

    private DropInfo m_DropInfo;

    private UILabel m_lbGem;

    private UILabel m_lbState;

    private UISprite m_spBtnGoTo;

    private GameObject m_goAlreadyGet;

    private eTaskState m_State;

    private CVIPWelfare m_Info;

    private CTaskBase m_TaskInfo;

    private void Awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_lbGem = MGUtility.GetCompt<UILabel>(gameObject, "Btn_GoTo/lb_Gem");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "Btn_GoTo/lb_State");
        m_spBtnGoTo = MGUtility.GetCompt<UISprite>(gameObject, "Btn_GoTo");
        
        m_DropInfo = MGUtility.GetCompt<DropInfo>(gameObject, "DropInfo");
        m_DropInfo.awake();

        m_goAlreadyGet = MGUtility.GetObj(gameObject, "sp_AlreadyGet");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyGet);

        UIEventListener.Get(m_spBtnGoTo.gameObject).onClick = OnBtnClick;
    }

    private void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        if (m_State == eTaskState.CanGet)
        {           
            // The request goes out only from the confirmation callback, not at click time.
            MGUtility.BuyTips(m_Info.uiCostGem,
                delegate{
                    CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_VIPBAG_BONUS);
                    msg.PushU16(m_Info.usIndex);
                    msg.SendMsgToServer(true, 10f);
                    return;
                }
            );
        }
        else
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            // The hint is shown only if the top-up window instance exists after the state switch.
            if (TopupWindow.Instance != null)
            {
                TopupWindow.Instance.showHint(Language.Get("20233"), Language.Get("RECHARGE"), false);
                // Replaces any earlier cancel handler; cancel plays a sound and hides the window.
                UIEventListener.Get(TopupWindow.Instance.btnChildCancel).onClick = (GameObject go1) =>
                {
                    LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
                    TopupWindow.Instance.gameObject.SetActive(false);
                };
            }           
        }
    }

    public void SetUI(CVIPWelfare info)
    {
        m_Info = info;
        m_lbName.text = StringX.GetStringX(info.strName);

        m_TaskInfo = new CTaskBase(eTaskCompleteType.eCT_VIPReward, (eUIState)info.usOpenUI, info.btVipIndex, 0, 0, 0, 0);

        uint current = 0, need = 0;
        m_State = Single<ActivityUtility>.Instance.GetVipWelfareState(info, ref current, ref need);

        m_lbGem.text = info.uiCostGem.ToString();
        m_lbState.text = m_State == eTaskState.CanGet ? Language.Get("BUY") : Language.Get("BUY");
        m_spBtnGoTo.gameObject.SetActive(!(m_State == eTaskState.AlreadyGet));
        m_spBtnGoTo.spriteName = m_State == eTaskState.CanGet ? "anniu05" : "anniu05";
        m_goAlreadyGet.SetActive(m_State == eTaskState.AlreadyGet);
        m_DropInfo.SetUI(info, 1f, false, true);
        // Claimed rows are named with 90 added to the VIP index, so 4 becomes "94"; the parent
        // grid sorts rows by these names.
        gameObject.name = m_State == eTaskState.AlreadyGet ? (90 + info.btVipIndex).ToString() : info.btVipIndex.ToString();
    }
}
