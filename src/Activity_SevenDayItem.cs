/*
 * One row of a sign-in reward list, used for either the seven-day or the timed sign activity.
 * SetUI stores the entry and type and takes state and progress from the ActivityUtility method
 * that matches the type. It then shows progress while unmet, the button while claimable and the
 * claimed mark once claimed. The button sends the claim message for the stored type with the
 * entry's index, so SetUI must have run first.
 */
using UnityEngine;

public class Activity_SevenDayItem : MonoBehaviour
{
	private UILabel m_lbName;

    private DropInfo m_DropInfo;

    private UILabel m_lbProcess;

    private GameObject m_btnGoTo;

    private UISprite m_goAlreadyGet;

    private eTaskState m_State;

    private CAccumulateSign m_Info;

    private eRewardActivityType m_Type;

    private void Awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_lbProcess = MGUtility.GetCompt<UILabel>(gameObject, "lb_Process");
        m_btnGoTo = MGUtility.GetObj(gameObject, "Btn_GoTo");
        
        m_DropInfo = MGUtility.GetCompt<DropInfo>(gameObject, "DropInfo");
        m_DropInfo.awake();

        m_goAlreadyGet = MGUtility.GetCompt<UISprite>(gameObject, "sp_AlreadyGet");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyGet);
        UIEventListener.Get(m_btnGoTo).onClick = OnBtnClick;
    }

    private void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // Clicks in any other state do nothing.
        if (m_State == eTaskState.CanGet)
        {
            eServerPrivate server;
            switch (m_Type)
            {
                case eRewardActivityType.eRAT_SevenDaySign:
                    server = eServerPrivate.MSG_CBM_REQ_SEVENDAY_SIGN_BONUS;
                    break;
                case eRewardActivityType.eRAT_TimedSign:
                    server = eServerPrivate.MSG_CBM_REQ_TIMED_SIGN_BONUS;
                    break;
                default:
                    // Other activity types send nothing.
                    return;
            }
            CMsgPacket msg = new CMsgPacket(server);
            msg.PushU8(m_Info.btIndex);
            msg.SendMsgToServer(true, 10f);
        }
    }

    public void SetUI(CAccumulateSign info, eRewardActivityType type)
    {
        m_Info = info;
        m_Type = type;

        uint current = 0, need = 0;

        switch (m_Type)
        {
            case eRewardActivityType.eRAT_SevenDaySign:
                m_State = Single<ActivityUtility>.Instance.GetSevenDayState(info, ref current, ref need);
                m_lbName.text = string.Format(Language.Get("LOGIN_REWARD"), info.btOpenDay);
                break;
            case eRewardActivityType.eRAT_TimedSign:
                m_State = Single<ActivityUtility>.Instance.GetAccumulatedLoginState(info, ref current, ref need);
                m_lbName.text = string.Format(Language.Get("ACCUMULATED_LOGIN_REWARD"), info.btOpenDay);
                break;
            default:
                // Other types return before any widget is touched, leaving m_State from an earlier
                // call.
                return;
        }

        m_lbProcess.text = string.Format("{0}/{1}", current, need);
        m_lbProcess.gameObject.SetActive(m_State == eTaskState.CanNotGet);
        m_btnGoTo.SetActive(m_State == eTaskState.CanGet);
        m_goAlreadyGet.gameObject.SetActive(m_State == eTaskState.AlreadyGet);
        m_DropInfo.SetUI(info, 1f, false, true);
        // Claimed rows are named with 90 added to the index, so index 2 becomes "92" against "2"
        // when not yet claimed.
        gameObject.name = m_State == eTaskState.AlreadyGet ? (90 + info.btIndex).ToString() : info.btIndex.ToString();
    }
}
