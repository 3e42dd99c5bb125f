/*
 * Renders one task row from its configured CTaskInfo and lets the player act on it. Awake caches
 * child widgets by path and wires the action button. SetUI must run before any click, because it
 * stores the task info and the state that OnBtnClick branches on. SetUI gets the state and the
 * have/need progress from TaskUtility, using the task converted through TaskToTask. It then sets
 * the labels, progress bar, button look and visibility, status markers, object name and one reward
 * icon. A click either sends a claim request or navigates with TaskUtility.GoTo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskItem : MonoBehaviour
{
	private void Awake()
	{
		this.m_lbName = MGUtility.GetCompt<UILabel>(base.gameObject, "lb_Name");
		this.m_lbDes = MGUtility.GetCompt<UILabel>(base.gameObject, "lb_Des");
		this.m_lbProcess = MGUtility.GetCompt<UILabel>(base.gameObject, "sp_Process/lb_Process");
		this.m_lbState = MGUtility.GetCompt<UILabel>(base.gameObject, "btn_Get/lb_State");
		this.m_spIcon = MGUtility.GetCompt<UISprite>(base.gameObject, "sp_Icon");
		this.m_spBG = MGUtility.GetCompt<UISprite>(base.gameObject, "sp_BG");
		this.m_spProcess = MGUtility.GetCompt<UISprite>(base.gameObject, "sp_Process");
		this.m_spBtnGet = MGUtility.GetCompt<UISprite>(base.gameObject, "btn_Get");
		this.m_AwardIcon = MGUtility.GetCompt<AwardIcon>(base.gameObject, "AwardIcon");
		this.m_lbActive = MGUtility.GetCompt<UILabel>(base.gameObject, "lb_Active");
		this.m_goAlreadyGet = MGUtility.GetObj(base.gameObject, "sp_AlreadyGet");
		// The cached objects are passed by ref so IConManager can apply the named sprite to them.
		IConManager.Instance.ChangeSpt("ChesButton", ref this.m_goAlreadyGet);
		this.m_goClose = MGUtility.GetObj(base.gameObject, "sp_Close");
		IConManager.Instance.ChangeSpt("wkq", ref this.m_goClose);
		this.m_lbArenaRank = MGUtility.GetCompt<UILabel>(base.gameObject, "lb_ArenaRank");
		this.m_goOverDue = MGUtility.GetObj(base.gameObject, "lb_OverDue");
		this.m_goTooEarly = MGUtility.GetObj(base.gameObject, "lb_TooEarly");
		UIEventListener.Get(this.m_spBtnGet.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnBtnClick);
	}

	public void SetUI(ushort taskID)
	{
		CTaskInfo taskInfo = Single<GameConfig>.Instance.GetTaskInfo(taskID);
		if (taskInfo == null)
		{
			// An unknown task ID hides the whole row and leaves the previous m_Info and m_State in
			// place.
			base.gameObject.SetActive(false);
			return;
		}
		this.m_Info = taskInfo;
		this.m_lbName.text = StringX.GetStringX(taskInfo.strName);
		// The description text is formatted with Param1 and Param2 as its first two placeholders.
		this.m_lbDes.text = string.Format(StringX.GetStringX(taskInfo.strDes), taskInfo.Param1, taskInfo.Param2);
		this.m_spBG.spriteName = taskInfo.strBGName;
		this.m_spIcon.atlas = IConManager.Instance.UIAtlas;
		this.m_spIcon.spriteName = taskInfo.strIconName;
		this.m_State = Single<TaskUtility>.Instance.GetTaskState(taskInfo);
		uint num = 0u;
		uint num2 = 0u;
		// have and need start at 0. Complete types that return early without assigning them leave
		// the label showing 0/0.
		Single<TaskUtility>.Instance.TaskComplete(Single<TaskUtility>.Instance.TaskToTask(taskInfo), ref num, ref num2);
		this.m_lbProcess.text = string.Format("{0}/{1}", num, num2);
		// The rank shown is the stored arena rank count, or 1000 when that count is 0.
		this.m_lbArenaRank.text = string.Format("{0}{1}", Language.Get("10269"), string.Format(Language.Get("RANK"), (Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_ArenaRank) != 0u) ? Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_ArenaRank) : 1000u));
		// Only complete type 338 shows the rank label. That same type hides the progress bar
		// below, so exactly one of the two is visible.
		this.m_lbArenaRank.gameObject.SetActive(taskInfo.usCompleteType == 338);
		this.m_lbState.text = ((this.m_State != eTaskState.CanGet) ? Language.Get("GO_TO") : Language.Get("GET"));
		// The fill is the ratio have/need, for example 3 of 5 gives 0.6. A need of 0 gives a full
		// bar.
		this.m_spProcess.fillAmount = ((num2 != 0u) ? ((float)num / (float)num2) : 1f);
		this.m_spProcess.gameObject.SetActive(taskInfo.usCompleteType != 338);
		this.m_spBtnGet.spriteName = ((this.m_State != eTaskState.CanGet) ? "anniu06" : "anniu05");
		// The button shows for CanGet and CanDo. It also shows for CanNotGet when the task type is
		// not 1, an open UI is configured, and the task is not a meal energy task.
		this.m_spBtnGet.gameObject.SetActive((taskInfo.btTaskType != 1 && this.m_State == eTaskState.CanNotGet && taskInfo.btOpenUI != 0 && !Single<TaskUtility>.Instance.IsAddEnergy((eTaskCompleteType)taskInfo.usCompleteType)) || this.m_State == eTaskState.CanGet || this.m_State == eTaskState.CanDo);
		this.m_lbActive.text = ((taskInfo.usActive != 0) ? string.Format("{0}{1}{2}", Language.Get("ACTIVE"), "+", taskInfo.usActive) : string.Empty);
		this.m_goAlreadyGet.SetActive(this.m_State == eTaskState.AlreadyGet);
		// The overdue and too-early markers apply only to the meal energy tasks.
		this.m_goOverDue.SetActive(this.m_State == eTaskState.Close && Single<TaskUtility>.Instance.IsAddEnergy((eTaskCompleteType)taskInfo.usCompleteType));
		this.m_goTooEarly.SetActive(this.m_State == eTaskState.CanNotGet && Single<TaskUtility>.Instance.IsAddEnergy((eTaskCompleteType)taskInfo.usCompleteType));
		// The name encodes state and sort value. With usSort 5, CanGet gives "5", AlreadyGet gives
		// "20005", and every other state gives "10005".
		base.gameObject.name = ((this.m_State != eTaskState.CanGet) ? ((this.m_State != eTaskState.AlreadyGet) ? (10000u + (uint)taskInfo.usSort) : (20000u + (uint)taskInfo.usSort)) : ((uint)taskInfo.usSort)).ToString();
		// One reward is shown, chosen by priority: exp, then gold, then gem, otherwise the first
		// entry of ItemDic.
		if (taskInfo.uiExp != 0u)
		{
			this.m_AwardIcon.InitICon("exp", taskInfo.uiExp, Language.Get("10183"), Language.Get("CAN_ADD_LEVEL"), CAccountData.eCoinType.eCT_CoinTypeMax);
		}
		else if (taskInfo.uiGold != 0u)
		{
			CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.goldItemID);
			if (itemInfo != null)
			{
				this.m_AwardIcon.InitICon(itemInfo, false, false, taskInfo.uiGold, null);
			}
		}
		else if (taskInfo.uiGem != 0u)
		{
			CItem itemInfo2 = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.gemItemID);
			if (itemInfo2 != null)
			{
				this.m_AwardIcon.InitICon(itemInfo2, false, false, taskInfo.uiGem, null);
			}
		}
		else
		{
			foreach (KeyValuePair<ushort, ushort> keyValuePair in taskInfo.ItemDic)
			{
				CItem itemInfo3 = Single<GameConfig>.Instance.GetItemInfo(keyValuePair.Key);
				if (itemInfo3 != null)
				{
					this.m_AwardIcon.InitICon(itemInfo3, false, false, (uint)keyValuePair.Value, null);
				}
				// The loop always breaks after the first entry, even when that item is unknown.
				break;
			}
		}
	}

	private void OnBtnClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		// Only the listed states react. AlreadyGet, Close and any other state do nothing beyond
		// the click sound.
		switch (this.m_State)
		{
		case eTaskState.CanGet:
		{
			CMsgPacket cmsgPacket = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_APPLY_AWARD);
			cmsgPacket.PushU16(this.m_Info.usID);
			cmsgPacket.SendMsgToServer(true, 10f, null);
			break;
		}
		case eTaskState.CanNotGet:
		case eTaskState.CanDo:
			Single<TaskUtility>.Instance.GoTo(Single<TaskUtility>.Instance.TaskToTask(this.m_Info), true);
			break;
		}
	}

	private UILabel m_lbName;

	private UILabel m_lbDes;

	private UILabel m_lbProcess;

	private UISprite m_spIcon;

	private UISprite m_spBG;

	private UISprite m_spProcess;

	private UISprite m_spBtnGet;

	private UILabel m_lbState;

	private AwardIcon m_AwardIcon;

	private UILabel m_lbActive;

	private GameObject m_goAlreadyGet;

	private GameObject m_goClose;

	private UILabel m_lbArenaRank;

	private GameObject m_goOverDue;

	private GameObject m_goTooEarly;

	private CTaskInfo m_Info;

	private eTaskState m_State;
}
