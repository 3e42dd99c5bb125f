/*
 * Holds task logic shared by the task row, tab and award code. It decides how far a task has
 * progressed, what state it is in, whether a tab shows a red point, and where the player is sent
 * to work on it. Progress and states come from the CAccountData singleton and configuration from
 * GameConfig; this class stores no fields. Callers usually convert a CTaskInfo with TaskToTask and
 * pass the result to TaskComplete or GoTo. GoTo checks the level lock and per-screen prerequisites
 * before switching CUIManager.UIState and preparing the target window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskUtility
{
	public static TaskUtility Instance { get { return Single<TaskUtility>.Instance; } }
	/// <summary>
	/// Fills have and need from account data for the task's complete type and returns whether have
	/// reaches need. Some cases return early with their own rule, and in those cases have and need
	/// can keep the caller's values.
	/// </summary>
	public bool TaskComplete(CTaskBase info, ref uint have, ref uint need)
	{
		switch (info.CompleteType)
		{
		case eTaskCompleteType.eCT_PlayArena:
			have = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_Arena);
			need = info.Param1;
			break;
		case eTaskCompleteType.eCT_PassAnyEctype:
			have = Single<CAccountData>.Instance.GetAllEctypePlayCount();
			need = info.Param1;
			break;
		case eTaskCompleteType.eCT_MonthlyCard:
		{
			// have is 1 minus today's month-card lottery count. The task counts as complete only
			// while the month card's end time is still in the future.
			have = 1u - Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_DailyMonthCardLottery);
			need = 1u;
			bool result = Single<CAccountData>.Instance.m_MonthlyTime > GameGlobal.Now;
			return result && have >= need;
		}
		case eTaskCompleteType.eCT_ToTalSendHeart:
			have = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_SendHeartCount);
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_Liveness:
			have = Single<CAccountData>.Instance.m_usLiveness;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialPassEctype:
		case eTaskCompleteType.eCT_PassEctype:
			// Chapter and star select the stage. have is 1 when that stage's star is on in normal
			// mode, otherwise 0.
			have = ((!Single<CAccountData>.Instance.IsChapterStarOn((byte)info.uiChapter, (byte)info.uiStar, EctypeType.Normal)) ? 0u : 1u);
			need = 1u;
			break;
		case eTaskCompleteType.eNCT_SerialPassSeniorEctype:
		case eTaskCompleteType.eCT_PassSeniorEctype:
			have = ((!Single<CAccountData>.Instance.IsChapterStarOn((byte)info.uiChapter, (byte)info.uiStar, EctypeType.Elite)) ? 0u : 1u);
			need = 1u;
			break;
		case eTaskCompleteType.eNCT_SerialArenaRank:
			// Arena rank is compared in reverse: a stored rank at or below Param1 counts as
			// complete. have and need are not assigned.
			return Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_ArenaRank) <= info.Param1;
		case eTaskCompleteType.eNCT_SerialBossTowerLevel:
			have = (uint)Single<CAccountData>.Instance.m_ucTowerLevel;
			need = info.Param1;
			break;
		case eTaskCompleteType.eCT_PetStar:
		{
			// Counts the pets whose btLevel is at least Param2, and compares that count with
			// Param1.
			int num = 0;
			foreach (KeyValuePair<ushort, CPetData> keyValuePair in Single<CAccountData>.Instance.m_PetDataDic)
			{
				if (keyValuePair.Value.btLevel >= info.Param2)
				{
					num++;
				}
			}
			have = (uint)num;
			need = info.Param1;
			break;
		}
		case eTaskCompleteType.eNCT_SerialPets:
			have = (uint)Single<CAccountData>.Instance.m_PetDataDic.Count;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialWings:
			have = (uint)Single<CAccountData>.Instance.m_WingDic.Count;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialFashion:
		case eTaskCompleteType.eCT_FashionSkin:
			// Both sides are halved and reduced by one. For example, 6 fashion entries give have
			// 2, and a Param1 of 8 gives need 3.
			have = (uint)Single<CAccountData>.Instance.m_FashionDataMap.Count / 2u - 1u;
			need = info.Param1 / 2u - 1u;
			break;
		case eTaskCompleteType.eNCT_SerialFriend:
			have = (uint)Single<CAccountData>.Instance.FriendList.Count;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialMagicCircle:
			have = (uint)Single<CAccountData>.Instance.m_MagicArrayLevel;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialTitle:
			have = (uint)Single<CAccountData>.Instance.m_NickMap.Count;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialArtifact:
			have = (uint)Single<CAccountData>.Instance.m_ArtifactDataDic.Count;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialGuildLevel:
			// Without a guild, have is 0.
			have = (uint)((Single<CAccountData>.Instance.m_selfGuildInfo != null) ? ((uint)Single<CAccountData>.Instance.m_selfGuildInfo.ucGuildLevel) : 0U);
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialBloodPoint:
			// Param1 selects the blood entry and Param2 is the target index. If the entry is
			// absent, have keeps the caller's value.
			if (Single<CAccountData>.Instance.m_BloodDic.ContainsKey((byte)info.Param1))
			{
				have = (uint)Single<CAccountData>.Instance.m_BloodDic[(byte)info.Param1].ucIndex;
			}
			need = info.Param2;
			break;
		case eTaskCompleteType.eNCT_SerialLevel:
		case eTaskCompleteType.eCT_LevelUP:
			have = (uint)Single<CAccountData>.Instance.m_ucLevel;
			need = info.Param1;
			break;
		case eTaskCompleteType.eCT_VIPReward:
			have = (uint)Single<CAccountData>.Instance.m_ucVIPLevel;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialBattleValue:
		case eTaskCompleteType.eCT_BattleValue:
			have = Single<CAccountData>.Instance.m_uiBattleValue;
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialAttack:
			have = (uint)Single<CAccountData>.Instance.GetPlayerInfo(eAttribute.eAT_Attack);
			need = info.Param1;
			break;
		case eTaskCompleteType.eNCT_SerialDefend:
			have = (uint)Single<CAccountData>.Instance.GetPlayerInfo(eAttribute.eAT_Armor);
			need = info.Param1;
			break;
		default:
			// Any other type reads its progress from the account's per-type task process.
			have = Single<CAccountData>.Instance.GetTaskProcess(info.CompleteType);
			need = info.Param1;
			break;
		}
		return have >= need;
	}

	/// <summary>
	/// Sends the player toward the screen for a task. It returns silently when OpenUI has no level
	/// lock entry, and shows a message and stops when the player's level is too low.
	/// </summary>
	public void GoTo(CTaskBase TaskData, bool bOpenEctype = true)
	{
		CLevelLock levelLockInfo = Single<GameConfig>.Instance.GetLevelLockInfo((ushort)TaskData.OpenUI);
		if (levelLockInfo == null)
		{
			return;
		}
		if (Single<CAccountData>.Instance.m_ucLevel < levelLockInfo.Level)
		{
			MGUtility.Message(string.Format(Language.Get("1381"), levelLockInfo.Level));
			return;
		}
		if (TaskData.OpenUI == eUIState.eUI_Chapter)
		{
			// Senior and elite complete types switch the chapter screen to elite mode. This
			// requires the check on chapter 1 to pass first, otherwise a message is shown and
			// nothing opens.
			if (TaskData.CompleteType == eTaskCompleteType.eCT_DailySeniorEctype || TaskData.CompleteType == eTaskCompleteType.eCT_PassSeniorEctype || TaskData.CompleteType == eTaskCompleteType.eNCT_DailySeniorEctype || TaskData.CompleteType == eTaskCompleteType.eNCT_WeeklySeniorEctype || TaskData.CompleteType == eTaskCompleteType.eNCT_MonthlySeniorEctype || TaskData.CompleteType == eTaskCompleteType.eNCT_SerialSeniorEctype || TaskData.CompleteType == eTaskCompleteType.eNCT_SerialPassSeniorEctype)
			{
				if (!Single<CAccountData>.Instance.IsChaoterStar(1))
				{
					MGUtility.Message(Single<CUIManager>.Instance.localText(10719, 1));
					return;
				}
				Single<CAccountData>.Instance.ectypeType = EctypeType.Elite;
			}
			else
			{
				Single<CAccountData>.Instance.ectypeType = EctypeType.Normal;
			}
			// The UI state is switched before the map point is chosen, so ChapterWindow.Instance
			// is expected to exist for the call below.
			Single<CUIManager>.Instance.UIState = TaskData.OpenUI;
			if (bOpenEctype)
			{
				byte b;
				byte b2;
				// The start position is the last played chapter and point.
				Single<CAccountData>.Instance.GetLastPlayChapterPoint(out b, out b2);
				CChapterInfo chapterInfo = Single<GameConfig>.Instance.GetChapterInfo(b);
				if (chapterInfo == null)
				{
					return;
				}
				// A point equal to StarTotal/3 means the chapter's last point was reached. With
				// StarTotal 30 and point 10, the target becomes the next chapter at point 0.
				if ((int)b2 == (int)chapterInfo.StarTotal / 3)
				{
					if ((int)b < Single<GameConfig>.Instance.m_CChapterInfos.Count - 1)
					{
						b += 1;
						chapterInfo = Single<GameConfig>.Instance.GetChapterInfo(b);
						b2 = 0;
					}
					else
					{
						// On the last chapter there is no next one, so the point steps back by
						// one, for example from 10 to 9.
						b2 -= 1;
					}
				}
				// If the player's level is below the chosen chapter's requirement (the elite level
				// in elite mode), the target moves back one chapter to point StarTotal/3 - 1.
				if (Single<CAccountData>.Instance.m_ucLevel < ((Single<CAccountData>.Instance.ectypeType != EctypeType.Elite) ? chapterInfo.uslevel : chapterInfo.usElitelevel))
				{
					b -= 1;
					b2 = (byte)(chapterInfo.StarTotal / 3 - 1);
				}
				// Chapter 0 is replaced by 1 in elite mode.
				ChapterWindow.Instance.ActiveMapPointByTask((int)((b == 0 && Single<CAccountData>.Instance.ectypeType == EctypeType.Elite) ? 1 : b), (int)b2);
			}
		}
		else if (TaskData.OpenUI == eUIState.eUI_LayoutGuild)
		{
			// The guild screen opens only for a player whose guild ID is non-zero.
			if (Single<CAccountData>.Instance.m_uiGuildID == 0u)
			{
				MGUtility.Message(Language.Get("NO_GUILD"));
			}
			else
			{
				Single<CUIManager>.Instance.UIState = TaskData.OpenUI;
			}
		}
		else if (TaskData.OpenUI == eUIState.eUI_Trial)
		{
			// The trial entry does not change UIState. It opens the action lock root on the home
			// window and hides an active task window.
			HomeWindow.Instance.OpenActionLockRoot();
			if (TaskWindow.Instance != null && TaskWindow.Instance.gameObject.activeInHierarchy)
			{
				TaskWindow.Instance.gameObject.SetActive(false);
			}
		}
		else if (TaskData.OpenUI == eUIState.eUI_LimitActivity)
		{
			// The current activity is set before the state switch, so the limit activity screen
			// opens on the Demon activity.
			LimitActivityManage.Instance.CurrentActivity = LimitActivity.Demon;
			Single<CUIManager>.Instance.UIState = TaskData.OpenUI;
		}
		else if (TaskData.OpenUI == eUIState.eUI_SkyCity)
		{
			// The sky city screen requires at least one wing.
			if (Single<CAccountData>.Instance.m_WingDic.Count == 0)
			{
				MGUtility.Message(Language.Get("OPEN_WHEN_GET_WING"));
			}
			else
			{
				Single<CUIManager>.Instance.UIState = TaskData.OpenUI;
			}
		}
		else
		{
			// For every other screen the state is switched first, and then the matching window, if
			// it exists, is prepared for what the task needs.
			Single<CUIManager>.Instance.UIState = TaskData.OpenUI;
			// Meal energy tasks open the reward activity window on its physical tab, whatever
			// OpenUI is.
			if (this.IsAddEnergy(TaskData.CompleteType))
			{
				RewardActivityWindow.Instance.OnSelectItem(eRewardActivityType.eRAT_Physical);
			}
			else if (TaskData.OpenUI == eUIState.eUI_Fashion)
			{
				if (FashionWindow.Instance != null)
				{
					FashionWindow.Instance.ShowNormal();
				}
			}
			else if (TaskData.OpenUI == eUIState.eUI_Store)
			{
				if (StoreWindow.Instance != null)
				{
					StoreWindow.Instance.loadItemData(CAccountData.eCoinType.eCT_Gold, eBuyCountType.eBCT_GoldShopRefresh, eShopType.eST_GoldShop);
				}
			}
			else if (TaskData.OpenUI == eUIState.eUI_Topup)
			{
				if (TopupWindow.Instance != null)
				{
					TopupWindow.Instance.show(eBuyCountType.eBCT_Gold, 0);
				}
			}
			else if (TaskData.OpenUI == eUIState.eUI_Pay)
			{
				if (PayWindow.Instance != null)
				{
					PayWindow.Instance.LoadPayView();
				}
			}
			else if (TaskData.OpenUI == eUIState.eUI_PetStarUp)
			{
				if (PetStarUpWindow.Instance != null)
				{
					PetStarUpWindow.Instance.LoadSimplePetItem(16);
				}
			}
			else if (TaskData.OpenUI == eUIState.eUI_Pet && PetWindow.Instance != null)
			{
				foreach (KeyValuePair<ushort, CPetData> keyValuePair in Single<CAccountData>.Instance.m_PetDataDic)
				{
					if (!Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(keyValuePair.Key))
					{
						break;
					}
					break;
				}
			}
		}
	}

	public bool IsAddEnergy(eTaskCompleteType type)
	{
		// The breakfast, lunch and dinner types are the energy tasks. TaskItem uses this for its
		// marker and button rules.
		return type == eTaskCompleteType.eNCT_DailyBreakfast || type == eTaskCompleteType.eNCT_DailyLunch || type == eTaskCompleteType.eNCT_DailyDinner;
	}

	public CTaskBase TaskToTask(CTaskInfo info)
	{
		// Param1 becomes the chapter and Param2 the star, and the point is Param2 / 3 with integer
		// division. For example, Param2 7 gives point 2.
		return new CTaskBase((eTaskCompleteType)info.usCompleteType, (eUIState)info.btOpenUI, info.Param1, info.Param2, info.Param1, info.Param2, info.Param2 / 3u);
	}

	public void ShowRed()
	{
		// The task window's red points refresh only while it is active. The home window's task red
		// point refreshes whenever the home window exists.
		if (TaskWindow.Instance != null && TaskWindow.Instance.gameObject.activeInHierarchy)
		{
			TaskWindow.Instance.ShowRed();
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.ShowTaskRed();
		}
	}

	public bool CanGetReward(eTaskType Type)
	{
		// Any completed task ID listed under the type means a reward is waiting.
		if (Single<CAccountData>.Instance.m_TaskComplete.ContainsKey((byte)Type) && Single<CAccountData>.Instance.m_TaskComplete[(byte)Type].Count != 0)
		{
			return true;
		}
		switch (Type)
		{
		case eTaskType.eTT_DailyTask:
			// The daily tab also lights up for completed activity tasks.
			if (Single<CAccountData>.Instance.m_TaskComplete.ContainsKey((byte)eTaskType.eTT_ActivityTask) && Single<CAccountData>.Instance.m_TaskComplete[(byte)eTaskType.eTT_ActivityTask].Count != 0)
			{
				return true;
			}
			break;
		case eTaskType.eTT_WeeklyTask:
		case eTaskType.eTT_MonthlyTask:
		{
			uint num = 0u;
			uint num2 = 0u;
			// Weekly and monthly tabs also light up when the overall completion count reaches its
			// total.
			eTaskState totalTaskState = Single<TaskUtility>.Instance.GetTotalTaskState(Type, ref num, ref num2);
			if (totalTaskState == eTaskState.CanGet)
			{
				return true;
			}
			break;
		}
		}
		return false;
	}

	public eTaskState GetTaskState(CTaskInfo info)
	{
		// The completed list is checked before the finished list, so an ID present in both reports
		// CanGet.
		if (Single<CAccountData>.Instance.m_TaskComplete.ContainsKey(info.btTaskType) && Single<CAccountData>.Instance.m_TaskComplete[info.btTaskType].Contains(info.usID))
		{
			return eTaskState.CanGet;
		}
		if (Single<CAccountData>.Instance.m_TaskFinished.ContainsKey(info.btTaskType) && Single<CAccountData>.Instance.m_TaskFinished[info.btTaskType].Contains(info.usID))
		{
			return eTaskState.AlreadyGet;
		}
		// Complete types 59, 60 and 61 take their state from energy slots 0, 1 and 2. A CanGet
		// energy state is reported as CanDo, so the row shows a go button rather than sending a
		// claim.
		if (info.usCompleteType == 59)
		{
			eTaskState energyState = Single<ActivityUtility>.Instance.GetEnergyState(0);
			return (energyState != eTaskState.CanGet) ? energyState : eTaskState.CanDo;
		}
		if (info.usCompleteType == 60)
		{
			eTaskState energyState2 = Single<ActivityUtility>.Instance.GetEnergyState(1);
			return (energyState2 != eTaskState.CanGet) ? energyState2 : eTaskState.CanDo;
		}
		if (info.usCompleteType == 61)
		{
			eTaskState energyState3 = Single<ActivityUtility>.Instance.GetEnergyState(2);
			return (energyState3 != eTaskState.CanGet) ? energyState3 : eTaskState.CanDo;
		}
		return eTaskState.CanNotGet;
	}

	public eTaskState GetTotalTaskState(eTaskType type, ref uint have, ref uint need)
	{
		// Without config for the type the state is Close, and have and need are left unchanged.
		CTaskConfigInfo taskConfig = Single<GameConfig>.Instance.GetTaskConfig(type);
		if (taskConfig == null)
		{
			return eTaskState.Close;
		}
		// Only the weekly type reads the weekly finish count. Every other type, monthly included,
		// reads the daily finish count.
		uint totalCountMap = Single<CAccountData>.Instance.GetTotalCountMap((type != eTaskType.eTT_WeeklyTask) ? eActionCountType.eACT_FinishDailyTask : eActionCountType.eACT_FinishWeeklyTask);
		// have is capped at the configured total. With a total of 5, a count of 7 gives have 5 and
		// need 5, which is CanGet.
		have = ((totalCountMap < (uint)taskConfig.btTotalCount) ? totalCountMap : ((uint)taskConfig.btTotalCount));
		need = (uint)taskConfig.btTotalCount;
		// A count equal to the maximum uint value returns AlreadyGet before the comparison.
		if (totalCountMap == 4294967295u)
		{
			return eTaskState.AlreadyGet;
		}
		return (have < need) ? eTaskState.CanNotGet : eTaskState.CanGet;
	}
}
