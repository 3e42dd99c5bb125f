/*
 * Shows one growth-fund reward row. SetUI takes a CGrowBonus, asks ActivityUtility for its state
 * and progress, and sets the labels. It also decides which of the button, the closed mark and the
 * collected mark is visible. The stored state decides what a click does: canGet sends a claim
 * request with the bonus ID, and otherwise the player is sent towards the chapter screen with a
 * level-up task for the bonus level. SetUI must run before any click, because the click reads
 * m_Info and m_State.
 */
using UnityEngine;

public class Activity_GrowItem : MonoBehaviour 
{
    UILabel m_lbLevel;
    UILabel m_lbProcess;
    UILabel m_lbState;

    GameObject m_btnGoTo;

    GameObject m_goAlreadyGet;
    GameObject m_goClose;

    UILabel m_lbDiamond;

    CGrowBonus m_Info;
    eGrowState m_State;

    void Awake()
    {
        m_lbLevel = MGUtility.GetCompt<UILabel>(gameObject, "lb_Level");
        m_lbProcess = MGUtility.GetCompt<UILabel>(gameObject, "btn_GoTo/lb_Process");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "btn_GoTo/lb_State");
        m_btnGoTo = MGUtility.GetObj(gameObject, "btn_GoTo");
        m_goAlreadyGet = MGUtility.GetObj(gameObject, "sp_AlreadyGet");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyGet);
        m_goClose = MGUtility.GetObj(gameObject, "sp_Close");
        IConManager.Instance.ChangeSpt("wkq", ref m_goClose);
        m_lbDiamond = MGUtility.GetCompt<UILabel>(gameObject, "lb_Diamond");

        UIEventListener.Get(m_btnGoTo).onClick = OnBtnClick;
    }

    void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
        // The button is shown only for canGet and canNotGet, so after SetUI the else branch
        // handles canNotGet.
        if (m_State == eGrowState.canGet)
        {
            CMsgPacket kMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_GROWTHFUND_BONUS);
            kMsg.PushU8(m_Info.btBonusID);
            kMsg.SendMsgToServer();
        }
        else
        {
            CTaskBase kTaskBase = new CTaskBase(eTaskCompleteType.eCT_LevelUP, eUIState.eUI_Chapter, m_Info.btLevel, 0, 0, 0, 0);
            Single<TaskUtility>.Instance.GoTo(kTaskBase, true);
        }
    }


    public void SetUI(CGrowBonus info)
    {
        m_Info = info;
        m_lbLevel.text = info.btLevel.ToString();
        m_lbDiamond.text = info.uiDiamond.ToString();

        uint uiCur = 0;
        uint uiMax = 0;
        // GetGrowState fills uiCur and uiMax through the refs, and they feed the "cur/max"
        // progress label below.
        m_State = Single<ActivityUtility>.Instance.GetGrowState(info, ref uiCur, ref uiMax);

        m_lbProcess.text = string.Format("{0}/{1}", uiCur, uiMax);
        m_lbState.text = m_State == eGrowState.canGet ? Language.Get("GET") : Language.Get("GO_TO");

        m_btnGoTo.SetActive(m_State == eGrowState.canGet || m_State == eGrowState.canNotGet);
        m_goClose.SetActive(m_State == eGrowState.close);
        m_goAlreadyGet.SetActive(m_State == eGrowState.alreadyGet);

        // Collected rows get a name offset by 90, so bonus ID 3 is named "93" instead of "3",
        // which keeps their names apart from uncollected rows.
        gameObject.name = m_State == eGrowState.alreadyGet ? (90 + info.btBonusID).ToString() : info.btBonusID.ToString();
    }

}
