/*
 * One row in a recharge or consume reward list. Awake finds the child widgets by path and hooks
 * the button. SetUI takes a bonus entry and an activity type and picks the localized caption,
 * background tint, claim message and whether a go-to path exists, then asks ActivityUtility for
 * progress and state and shows the matching widgets. A click either sends the chosen claim message
 * with the entry's index or opens the pay screen, so SetUI must run before any click for m_Server
 * and m_Info to be set.
 */
using UnityEngine;

public class Activity_RechargeItem : MonoBehaviour
{
	private UILabel m_lbName;

    private DropInfo m_DropInfo;

    private UILabel m_lbProcess;

    private UILabel m_lbState;

    private UISprite m_spBtnGoTo;

    private GameObject m_goAlreadyGet;

    private UISprite m_spBG;

    private eTaskState m_State;

    private CTopupBonus m_Info;

    private eRewardActivityType m_ActivityType;

    private string m_strDes;

    /// <summary>
    /// True for the two recharge types and false for the two consume types; it decides whether the
    /// progress label and go-to button show while the target is unmet.
    /// </summary>
    private bool m_bCanGOTO;

    private eServerPrivate m_Server;

    private void Awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_lbProcess = MGUtility.GetCompt<UILabel>(gameObject, "lb_Process");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "Btn_GoTo/lb_State");
        m_spBtnGoTo = MGUtility.GetCompt<UISprite>(gameObject, "Btn_GoTo");
        
        m_DropInfo = MGUtility.GetCompt<DropInfo>(gameObject, "DropInfo");
        // DropInfo is set up by hand here, before SetUI fills it.
        m_DropInfo.awake();

        m_goAlreadyGet = MGUtility.GetObj(gameObject, "sp_AlreadyGet");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyGet);

        m_spBG = MGUtility.GetCompt<UISprite>(gameObject, "sp_Bg");

        UIEventListener.Get(m_spBtnGoTo.gameObject).onClick = OnBtnClick;
    }

    private void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Any state other than CanGet falls through to the pay screen, including AlreadyGet; SetUI
        // shows the button only for CanGet, or for CanNotGet when m_bCanGOTO is true.
        if (m_State == eTaskState.CanGet)
        {
            CMsgPacket msg = new CMsgPacket(m_Server);
            msg.PushU8(m_Info.ucIndex);
            msg.SendMsgToServer(true, 10f);                
        }
        else
        {
            Single<TaskUtility>.Instance.GoTo(new CTaskBase(eTaskCompleteType.eCT_LevelUP, eUIState.eUI_Pay, 0, 0, 0, 0, 0), true);
        }            
    }

    public void SetUI(CTopupBonus info, eRewardActivityType type)
    {
        m_Info = info;
        m_ActivityType = type;

        switch (m_ActivityType)
        {
            case eRewardActivityType.eRAT_EveryTopup:
                m_strDes = Language.Get("DAILY_RECHARGE_TARGET");
                m_spBG.color = new Color(155f/255f, 36f/255f, 21f/255f);
                m_bCanGOTO = true;
                m_Server = eServerPrivate.MSG_CBM_REQ_DAILY_RECHARGE_BONUS;
                break;
            case eRewardActivityType.eRAT_LimitTopup:
                m_strDes = Language.Get("ACCUMULATE_RECHARGE_TARGET");
                m_spBG.color = new Color(155f / 255f, 36f / 255f, 21f / 255f);
                m_bCanGOTO = true;
                m_Server = eServerPrivate.MSG_CBM_REQ_LIMIT_RECHARGE_BONUS;
                break;
            case eRewardActivityType.eRAT_LimitUse:
                m_strDes = Language.Get("ACCUMULATE_CONSUME_TARGET");
                m_spBG.color = new Color(38f / 255f, 82f / 255f, 126f / 255f);
                m_bCanGOTO = false;
                m_Server = eServerPrivate.MSG_CBM_REQ_LIMIT_CONSUME_BONUS;
                break;
            case eRewardActivityType.eRAT_EveryUse:
                m_strDes = Language.Get("DAILY_CONSUME_TARGET");
                m_spBG.color = new Color(38f / 255f, 82f / 255f, 126f / 255f);
                m_bCanGOTO = false;
                m_Server = eServerPrivate.MSG_CBM_REQ_DAILY_CONSUME_BONUS;
                break;
            default:
                // An unknown type leaves the row unfilled: labels, state and message keep their
                // earlier values.
                return;
        }

        m_lbName.text = string.Format(m_strDes, info.ucNeedLevel);

        uint current = 0, need = 0;
        m_State = Single<ActivityUtility>.Instance.GetRechargeState(m_ActivityType, m_Info, ref current, ref need);

        m_lbProcess.text = string.Format("{0}/{1}", current, need);
        // Progress shows while unmet, and also when claimable for the recharge types; a claimable
        // consume row shows only the button.
        m_lbProcess.gameObject.SetActive(m_State == eTaskState.CanNotGet || (m_State == eTaskState.CanGet && m_bCanGOTO));
        // Recharge rows place the progress label at y 36, consume rows at y 0.
        m_lbProcess.transform.localPosition = new Vector3(233, m_bCanGOTO ? 36 : 0, 0);
        m_lbState.text = m_State == eTaskState.CanGet ? Language.Get("GET") : Language.Get("GO_TO");
        m_spBtnGoTo.gameObject.SetActive(m_State == eTaskState.CanGet || (m_State == eTaskState.CanNotGet && m_bCanGOTO));
        m_spBtnGoTo.spriteName = m_State == eTaskState.CanGet ? "anniu05" : "anniu06";
        m_goAlreadyGet.SetActive(m_State == eTaskState.AlreadyGet);
        m_DropInfo.SetUI(info, 1f, false, true);
        // Claimed rows are renamed with 90 added to the index, so index 3 becomes "93" while an
        // unclaimed index 3 stays "3".
        gameObject.name = m_State == eTaskState.AlreadyGet ? (90 + info.ucIndex).ToString() : info.ucIndex.ToString();
    }
}
