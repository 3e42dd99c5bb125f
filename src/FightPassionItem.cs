/*
 * One reward slot of the battle-ardor panel, showing a name, drops and a button that claims the
 * reward when it can be claimed and otherwise opens the related task. FightPassion calls awake
 * once, then calls SetUI whenever it picks an entry for this slot.
 */
using UnityEngine;

public class FightPassionItem : MonoBehaviour
{
    private UILabel m_lbName;
    private UISprite m_spBtnGoTo;
    private DropInfo m_DropInfo;
    private CLimitAchievement m_Info;
    private CTaskBase m_TaskInfo;
    private UILabel m_lbState;
    private GameObject m_goAlreadyGet;

    private eTaskState m_State;

    public void awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_spBtnGoTo = MGUtility.GetCompt<UISprite>(gameObject, "btn_GoTo");
        m_lbState = MGUtility.GetCompt<UILabel>(gameObject, "btn_GoTo/lb_State");
        m_goAlreadyGet = MGUtility.GetObj(gameObject, "sp_AlreadyGet");
        IConManager.Instance.ChangeSpt("ChesButton", ref m_goAlreadyGet);
        m_DropInfo = MGUtility.GetCompt<DropInfo>(gameObject, "DropInfo");
        m_DropInfo.awake();
        UIEventListener.Get(m_spBtnGoTo.gameObject).onClick = OnBtnGoToClick;
    }

    private void OnBtnGoToClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic(SoundTable.iButton, false, MusicTag.button);
        // Claiming sends the entry's usIndex; any other state sends the player to the task built
        // in SetUI.
        if (m_State == eTaskState.CanGet)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BATTLEARDOR_BONUS);
            msg.PushU16(m_Info.usIndex);
            msg.SendMsgToServer();
        }
        else
        {
            Single<TaskUtility>.Instance.GoTo(m_TaskInfo);
        }
    }

    public void SetUI(CLimitAchievement info)
    {
        m_Info = info;
        m_TaskInfo = Single<RewardActivityAll>.Instance.ConvertToTaskBase(info);

        uint cur = 0, max = 0;
        // State is looked up by usIndex under the battle-ardor type; the cur and max values filled
        // here are not shown in this row.
        m_State = MGUtility.GetBonusState(m_TaskInfo, ref cur, ref max, eRewardActivityType.eBET_BattleArdor, m_Info.usIndex);

        m_lbName.text = StringX.GetStringX(info.strContext);
        m_DropInfo.SetUI(info, 1.0f, true);
        m_lbState.text = m_State == eTaskState.CanGet ? Language.Get("GET") : Language.Get("GO_TO");
        m_spBtnGoTo.spriteName = m_State == eTaskState.CanGet ? "anniu05" : "anniu06";
        // Once the reward is claimed, the button is hidden and the claimed marker is shown.
        m_goAlreadyGet.SetActive(m_State == eTaskState.AlreadyGet);
        m_spBtnGoTo.gameObject.SetActive(m_State != eTaskState.AlreadyGet);
    }
}
