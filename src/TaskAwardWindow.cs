/*
 * Shows a reward popup with up to TaskAwardItemArray.Length slots, used for both task awards and
 * map chest rewards. Callers set currency amounts and an item map with SetItemMapDic, optionally a
 * title with SetTitleName, and then call OnLoadMapChestsAwardItem. That method sets the bottom
 * label from the chest state, optionally swaps in the item map configured for taskId, and fills
 * the slots through InitItemMapInfo. OnGetAwardButtonEvent either sends an award request for
 * taskId or hands the chest index to ChapterWindow, and then hides the window. Instance is set in
 * Awake and cleared in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskAwardWindow : BaseWindow
{
	public static TaskAwardWindow Instance { get; private set; }

	private void Awake()
	{
		TaskAwardWindow.Instance = this;
		base.Awake(true);
		UIEventListener.Get(this.TopCloseButton).onClick = new UIEventListener.VoidDelegate(this.OnCloseAwardWindowButtonEvent);
	}

	public void SetTitleName(string title)
	{
		this.mapAward.SetActive(true);
		this.mapAwardTitleLabel.text = title;
	}

	public void SetItemMapDic(uint coin, uint gem, uint Dream, Dictionary<ushort, ushort> ItemMapDic)
	{
		// These values are only stored here. They are shown on the next InitItemMapInfo call,
		// currencies before items.
		this.ItemMapDic = ItemMapDic;
		this.coin = coin;
		this.gem = gem;
		this.Dream = Dream;
	}

	public void OnLoadMapChestsAwardItem(eChestStatus openflag, int ChestsIndexVal, bool isGiftID = true)
	{
		// Every slot is hidden first, so slots left over from an earlier popup do not remain
		// visible.
		for (int i = 0; i < this.TaskAwardItemArray.Length; i++)
		{
			this.TaskAwardItemArray[i].gameObject.SetActive(false);
		}
		this.ChestsIndex = ChestsIndexVal;
		this.MapChestsOpenState = openflag;
		// The bottom label depends on the chest state. Opened, can-open and any other state each
		// get their own localized text.
		if (openflag == eChestStatus.eCS_Opened)
		{
			this.BottomCloseLabel.text = Single<CUIManager>.Instance.localText(1920);
		}
		else if (openflag == eChestStatus.eCS_CanOpen)
		{
			this.BottomCloseLabel.text = Single<CUIManager>.Instance.localText(1921);
		}
		else
		{
			this.BottomCloseLabel.text = Single<CUIManager>.Instance.localText(1922);
		}
		this.goldItem.SetActive(false);
		this.expItem.SetActive(false);
		// In gift mode taskId is looked up as an item ID, and that item's map replaces the one
		// from SetItemMapDic. If the item is missing or its map is empty, the method returns
		// before any slot is filled.
		if (isGiftID)
		{
			CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(this.taskId);
			if (itemInfo == null)
			{
				UnityEngine.Debug.LogError(" OnLoadMapChestsAwardItem Error  ItemInfo not find ID: " + this.taskId);
				return;
			}
			this.ClearCacheItem();
			if (itemInfo.GetItemMap.Count == 0)
			{
				UnityEngine.Debug.LogError("Load ChestsAwardItem Count is null ");
				return;
			}
			this.ItemMapDic = itemInfo.GetItemMap;
		}
		this.InitItemMapInfo();
	}

	private void InitItemMapInfo()
	{
		// num is the next free slot. Coin, gem and Dream are placed first, each only when
		// non-zero, then every map entry with a non-zero key. For example, coin 100, gem 0, Dream
		// 0 and two items fill slots 0, 1 and 2.
		int num = 0;
		if (this.coin != 0u)
		{
			CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.goldItemID);
			this.AddTaskAwardItem(itemInfo, (ushort)this.coin, num);
			num++;
		}
		if (this.gem != 0u)
		{
			CItem itemInfo2 = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.gemItemID);
			this.AddTaskAwardItem(itemInfo2, (ushort)this.gem, num);
			num++;
		}
		if (this.Dream != 0u)
		{
			CItem itemInfo3 = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.DreamItemID);
			this.AddTaskAwardItem(itemInfo3, (ushort)this.Dream, num);
			num++;
		}
		foreach (KeyValuePair<ushort, ushort> keyValuePair in this.ItemMapDic)
		{
			if (keyValuePair.Key != 0)
			{
				CItem itemInfo4 = Single<GameConfig>.Instance.GetItemInfo(keyValuePair.Key);
				if (itemInfo4 == null)
				{
					UnityEngine.Debug.LogError(" OnLoadPlayerEquipInfo Error  EquipInfo not find ID: " + keyValuePair.Key);
					// An unknown item ID stops the fill here. Slots already filled stay visible,
					// and the final activation loop is skipped.
					return;
				}
				this.AddTaskAwardItem(itemInfo4, keyValuePair.Value, num);
				num++;
			}
		}
		// The loop is bounded by both num and the array length, so extra rewards beyond the slot
		// count are not shown.
		for (int i = 0; i < num && i < this.TaskAwardItemArray.Length; i++)
		{
			this.TaskAwardItemArray[i].gameObject.SetActive(true);
		}
	}

	private void AddTaskAwardItem(CItem item, ushort count, int index)
	{
		// Indexes past the last slot are logged and ignored, so at most TaskAwardItemArray.Length
		// rewards appear.
		if (index > this.TaskAwardItemArray.Length - 1)
		{
			UnityEngine.Debug.LogError(" TaskAwardItem Index Error");
			return;
		}
		this.TaskAwardItemArray[index].InitICon(item, true, false, (uint)count, null);
		this.TaskAwardItemArray[index].gameObject.SetActive(true);
	}

	private void ClearCacheItem()
	{
		for (int i = 0; i < this.TaskAwardItemArray.Length; i++)
		{
			this.TaskAwardItemArray[i].gameObject.SetActive(false);
		}
	}

	public void OnGetAwardButtonEvent(GameObject obj)
	{
		// When the current UI state is the task award view, the claim goes to the server as an
		// award request carrying taskId. Otherwise a chest that can be opened is claimed through
		// ChapterWindow.
		if (Single<CUIManager>.Instance.UIState == eUIState.eUI_TaskAwardView)
		{
			CTaskInfo taskInfo = Single<GameConfig>.Instance.GetTaskInfo(this.taskId);
			if (taskInfo == null)
			{
				UnityEngine.Debug.LogError(" task is null Id " + this.taskId);
				return;
			}
			CMsgPacket cmsgPacket = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_APPLY_AWARD);
			cmsgPacket.PushU16(this.taskId);
			cmsgPacket.SendMsgToServer(true, 10f, null);
		}
		else if (this.MapChestsOpenState == eChestStatus.eCS_CanOpen && ChapterWindow.Instance != null)
		{
			ChapterWindow.Instance.GetChestAwardEvent(this.ChestsIndex);
		}
		// The window is hidden on every path, including when the task lookup fails and the method
		// returns early.
		this.Close();
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	private void OnCloseAwardWindowButtonEvent(GameObject obj)
	{
		LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
		this.Close();
	}

	private void ClearEvent()
	{
		UIEventListener.Get(this.TopCloseButton).onClick = null;
		UIEventListener.Get(this.BottomCloseButton).onClick = null;
	}

	private void ClearReference()
	{
		// This teardown runs from OnDestroy after the click handlers are removed, and it clears
		// the static Instance.
		Array.Clear(this.TaskAwardItemArray, 0, this.TaskAwardItemArray.Length);
		this.TaskAwardItemArray = null;
		if (this.awardList != null)
		{
			this.awardList.Clear();
		}
		this.TopCloseButton = null;
		this.BottomCloseButton = null;
		TaskAwardWindow.Instance = null;
	}

	private void OnDestroy()
	{
		this.ClearEvent();
		this.ClearReference();
	}

	public GameObject mapAward;

	public UILabel mapAwardTitleLabel;

	public GameObject goldItem;

	public UILabel goldLabel;

	public GameObject expItem;

	public UILabel expLabel;

	public GameObject TopCloseButton;

	public GameObject BottomCloseButton;

	public UILabel BottomCloseLabel;

	public ushort taskId;

	public List<SItemCountInfo> awardList;

	/// <summary>
	/// Defaults to three slots, which limits how many rewards one popup can show.
	/// </summary>
	public AwardIcon[] TaskAwardItemArray = new AwardIcon[3];

	private eChestStatus MapChestsOpenState;

	private int ChestsIndex;

	private Dictionary<ushort, ushort> ItemMapDic = new Dictionary<ushort, ushort>();

	private uint coin;

	private uint gem;

	private uint Dream;
}
