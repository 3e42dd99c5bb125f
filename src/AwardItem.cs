/*
 * Shows one reward row of a limited-time activity: its name, progress as cur/max, a button that
 * either claims the reward or jumps to the related task, and a claimed marker. Awake caches the
 * child widgets by path and hooks up the button. SetUI must run before any click, because the
 * click handler reads the state, record and task that SetUI stores. Fightability creates one of
 * these rows per activity entry and calls SetUI on each refresh.
 */
using UnityEngine;

public class AwardItem : MonoBehaviour
{
    private UILabel m_lbName;
    private DropInfo m_DropInfo;
    private UILabel m_lbProcess;
    private UILabel m_lbState;
    private UISprite m_spBtnGoTo;
    private GameObject m_goAlreadyGet;
    private UISprite m_spBG;

    /// <summary>
    /// Holds the result of GetBonusState from SetUI: CanGet makes the button claim, other states
    /// make it navigate, and AlreadyGet hides it.
    /// </summary>
    private eTaskState m_State;
    private CLimitAchievement m_Info;
    private CTaskBase m_TaskInfo;

    private eRewardActivityType m_ActivityType;

    private void Awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_lbProcess = MGUtility.GetCompt<UILabel>(gameObject, "Btn_GoTo/lb_Process");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "Btn_GoTo/lb_State");
        m_spBtnGoTo = MGUtility.GetCompt<UISprite>(gameObject, "Btn_GoTo");
        m_DropInfo = MGUtility.GetCompt<DropInfo>(gameObject, "DropInfo");
        m_spBG = MGUtility.GetCompt<UISprite>(gameObject, "sp_BG");
        // DropInfo gets its own awake call here so that it is set up before SetUI reaches
        // m_DropInfo.SetUI.
        m_DropInfo.awake();

        m_goAlreadyGet = MGUtility.GetObj(gameObject, "sp_AlreadyGet");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyGet);

        UIEventListener.Get(m_spBtnGoTo.gameObject).onClick = OnBtnClick;
    }

    private void OnBtnClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(SoundTable.iButton, false, MusicTag.button);

        if (m_State == eTaskState.CanGet)
        {
            eServerPrivate type;
            switch (m_ActivityType)
            {
                case eRewardActivityType.eBET_BattleValueBonus:
                    type = eServerPrivate.MSG_CBM_REQ_BATTLEVALUE_BONUS;
                    break;
                case eRewardActivityType.eBET_CRLevelGift:
                    type = eServerPrivate.MSG_CBM_REQ_7DAY_LEVEL_BONUS;
                    break;
                case eRewardActivityType.eBET_HeartBonus:
                    type = eServerPrivate.MSG_CBM_REQ_HEART_EVENT_BONUS;
                    break;
                case eRewardActivityType.eBET_WitchTest:
                    type = eServerPrivate.MSG_CBM_REQ_WITCHTEST_BONUS;
                    break;
                // Any other activity type returns here, so a claim click for it sends nothing.
                default:
                    return;
            }

            CMsgPacket msg = new CMsgPacket(type);
            // The request carries the entry's usIndex as a 16-bit value for every type, including
            // WitchTest, whose state lookup in SetUI uses btOrder instead.
            msg.PushU16(m_Info.usIndex);
            msg.SendMsgToServer();
        }
        else
        {
            Single<TaskUtility>.Instance.GoTo(m_TaskInfo);
        }
    }

    public void SetUI(CLimitAchievement info, eRewardActivityType type)
    {
        m_Info = info;
        m_ActivityType = type;
        m_lbName.text = StringX.GetStringX(info.strContext);
        m_TaskInfo = Single<RewardActivityAll>.Instance.ConvertToTaskBase(info);

        uint cur = 0, max = 0;
        // WitchTest entries are looked up by btOrder and every other type by usIndex. The call
        // fills cur and max, which are printed as progress; for example, 3 and 10 give 3/10.
        m_State = MGUtility.GetBonusState(m_TaskInfo, ref cur, ref max, m_ActivityType, type == eRewardActivityType.eBET_WitchTest ? info.btOrder : info.usIndex);
        m_lbProcess.text = string.Format("{0}/{1}", cur, max);

        m_lbState.text = m_State == eTaskState.CanGet ? Language.Get("GET") : Language.Get("GO_TO");

        // A claimed row hides the button and shows the claimed marker in its place, so the two are
        // always opposite.
        m_spBtnGoTo.gameObject.SetActive(m_State != eTaskState.AlreadyGet);
        m_spBtnGoTo.spriteName = m_State == eTaskState.CanGet ? "anniu05" : "anniu06";
        m_goAlreadyGet.SetActive(m_State == eTaskState.AlreadyGet);

        m_DropInfo.SetUI(info, 1.0f, false, true);
        // The object name depends on the claim state: usIndex 3 gives "3" while unclaimed and "93"
        // once claimed. Fightability gives its grid a SortByGameObjName comparer, so this name is
        // what that ordering sees.
        gameObject.name = m_State == eTaskState.AlreadyGet ? (90 + info.usIndex).ToString() : info.usIndex.ToString();

        // Types outside these four keep whatever colour the sprite already has.
        switch (m_ActivityType)
        {
            case eRewardActivityType.eBET_BattleValueBonus:
                m_spBG.color = new Color(0.14901961f, 0.32156864f, 0.49411765f);
                break;
            case eRewardActivityType.eBET_CRLevelGift:
                m_spBG.color = new Color(0.60784316f, 0.14117648f, 0.08235294f);
                break;
            case eRewardActivityType.eBET_HeartBonus:
                m_spBG.color = new Color(0.60784316f, 0.14117648f, 0.08235294f);
                break;
            case eRewardActivityType.eBET_WitchTest:
                m_spBG.color = new Color(0.14901961f, 0.32156864f, 0.49411765f);
                break;
        }
    }
}
