/*
 * Shows sweep results. A progress bar fills during a wait, then the total row lists experience,
 * gold and summed rewards, with a popup for each. InitUI creates a result row from a cloned
 * SweepingItem prefab whose award reveals fill itemDic. setSweepTotal reads that dictionary
 * together with the exp, gold and count fields InitUI stored. Result rows are kept in pList and
 * destroyed on exit or disable, which also empties itemDic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SweepingWindow : BaseWindow {
	public static SweepingWindow Instance{ get; private set; }

	public GameObject btn_exit;

	private GameObject sweepItem;
	public SweepingItem sweepTotal;

	private Vector3 fixPos ;
	public GameObject root;
	private List<GameObject> pList;

	/// <summary>
	/// Item ID mapped to its summed count; SweepingItem reveals fill it, setSweepTotal reads it and
	/// Clear empties it.
	/// </summary>
	public Dictionary<ushort, uint> itemDic = new Dictionary<ushort, uint> ();

	/// <summary>
	/// Round index for the staged row creation; it advances each time the oldest row finishes
	/// sliding out.
	/// </summary>
	private int invokeIndex;

	private TweenPosition comp;

	private uint gold;
	private uint exp;
	private int count;
	private uint dreamStone;

	public GameObject m_Content;

	/// <summary>
	/// Holds back the content for 0.1 s after the window is enabled.
	/// </summary>
	private CTimeLocker m_TimeLocker = new CTimeLocker();
	private float m_fShowAwardTime = 1.2f;
	private float m_fShowTotalTime = 1.4f;
	private float m_fShowAllReaward = 1f;
	public UISlider SliderBar;
	public GameObject m_sweepEndEffect;
	public GameObject m_sweepBarEffect;
	/// <summary>
	/// Time the progress bar has run; it is reset to zero once the delayer stops.
	/// </summary>
	private float m_fsweepTimeBar;
	private float m_fSweepWaitTime = 1.5f;

	private TimeDelayer timeCamera;

	// Use this for initialization

	void Awake () {
		Instance = this;
		base.Awake (true);
		sweepItem = Resources.Load("SweepingItem") as GameObject;
		pList = new List<GameObject>(5);
		// The first row is placed at the origin and later rows at the total row's position (see
		// create).
		fixPos = sweepTotal.gameObject.transform.localPosition;

		UIEventListener.Get (btn_exit).onClick =
			delegate(GameObject go) {
			// Restores the previous UI mask and destroys the rows before the window hides.
			Single<CUIManager>.Instance.ShowLastUIMask();
			LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
			Clear ();
			this.gameObject.SetActive(false);
		};
	}




	void OnEnable(){
		m_Content.gameObject.SetActive (false);
		m_TimeLocker.LockTime = 0.1f;
		timeCamera = new TimeDelayer ();
		sweepTotal.gameObject.SetActive (false);
		m_sweepEndEffect.SetActive (false);
		m_sweepBarEffect.SetActive (true);
		// Passes the wait time and setSweepTotal to a new delayer; Update advances the bar for as
		// long as that delayer's Update returns true.
		timeCamera.Init (m_fSweepWaitTime ,setSweepTotal ,1 ,false ,true);

	}

	private void DelayShow() {
		m_Content.SetActive (true);
	}
	void Update(){
		if (m_TimeLocker.IsTimeup) {
			m_TimeLocker.ShutDown();
			DelayShow();
		}
		if (timeCamera != null) {
			if (timeCamera.Update ()) {
				m_fsweepTimeBar += Time.deltaTime;
				// The bar fills and its effect slides from x -245 to 430 over the wait; at 0.75 of
				// 1.5 s the value is 0.5 and x is 92.5.
				SliderBar.value = Mathf.Lerp(0,1f,m_fsweepTimeBar / m_fSweepWaitTime);
				m_sweepBarEffect.transform.localPosition = new Vector3(Mathf.Lerp(-245 ,430f ,m_fsweepTimeBar / m_fSweepWaitTime ),m_sweepBarEffect.transform.localPosition.y,m_sweepBarEffect.transform.localPosition.z);
			} else {
				m_sweepBarEffect.SetActive (false);
				// Resets the timer and drops the delayer, so the bar runs again only on the next
				// enable.
				m_fsweepTimeBar = 0f;
				timeCamera = null;
			}
		}
	}

	private void Clear(){
		itemDic.Clear ();
		foreach (GameObject go in pList) {
			DestroyImmediate (go.gameObject);
		}
		pList.Clear ();


	}
	private GameObject create() {
		GameObject itemObj = (GameObject)Instantiate (sweepItem);
		itemObj.transform.parent = root.transform;

		// The first row starts at the origin; later rows start at fixPos and slide in.
		itemObj.transform.localPosition = pList.Count == 0 ? Vector3.zero:fixPos;

		itemObj.transform.localScale = Vector3.one;
		pList.Add (itemObj);
		return itemObj;
	}
	private void AddEff(GameObject go){
		comp = go.gameObject.AddComponent<TweenPosition>();
		comp.duration = 0.5f;
		comp.from = go.transform.localPosition;
		comp.to = Vector3.zero;
		// Slides a row from where it is to the origin over 0.5 s.
		comp.eventReceiver = go;
	}

	private void AddEffEnd(GameObject go){
		comp = go.gameObject.AddComponent<TweenPosition>();
		comp.duration = 0.5f;
		comp.from = Vector3.zero;
		comp.to =  Vector3.up * 220;
		comp.eventReceiver = go;
		// Lifts the oldest row 220 units; when it finishes, that row is hidden, removed from pList
		// and invokeIndex advances.
		EventDelegate.Add(comp.onFinished,OnRefreshEffectFinishEnd);
	}

	private void OnRefreshEffectFinishEnd(){
		pList[0].gameObject.SetActive (false);
		pList.RemoveAt (0);
		invokeIndex++;
	}

	private void delayInvoke(params System.Object[] obj){
		if (invokeIndex < ((List<List<SItemCountInfo>>)obj [1]).Count) {

			Single<CTimeDelayerManager>.Instance.SetTimeDelayer (m_fShowAwardTime, DelayCreateItem, 1, false, true);
		}
		
		setSweepTotal ();
	}

	/// <summary>
	/// obj[0] must be the reward list and obj[1] the matching item lists. Nothing happens at index
	/// 0 or at the last round; otherwise the oldest row moves up and a new row for round
	/// invokeIndex slides in.
	/// </summary>
	private void DelayCreateItem(params System.Object[] obj){
		
			if (invokeIndex == 0) {
				return;
			}
			if (invokeIndex == ((List<List<SItemCountInfo>>)obj [1]).Count) {
					return;
			}
			GameObject go2 = create ();
			AddEffEnd (pList [0]);
			go2.GetComponent<SweepingItem> ().InitUI (((List<SMsgS2CReward>)obj [0]) [invokeIndex].uiGetExp, ((List<SMsgS2CReward>)obj [0]) [invokeIndex].uiGold, invokeIndex, ((List<List<SItemCountInfo>>)obj [1]) [invokeIndex]);
			AddEff (go2);

	}

	public void setSweepTotal(params System.Object[] obj){
		sweepTotal.gameObject.SetActive (true);
		List<AwardIcon> awardList = sweepTotal.awardList;
		sweepTotal.hideList ();
		int i = 0;
		// Both branches fill the labels the same way; only the award loop differs.
		if (itemDic.Values.Count == 0) {
			sweepTotal.InitItem (exp, gold, count);
		} else {
			sweepTotal.InitItem (exp, gold, count);
			foreach (KeyValuePair<ushort,uint> item in itemDic) {
				
				ushort id = item.Key;
				CItem itemCof = Single<GameConfig>.Instance.GetItemInfo (id);
				// The gold item shows the stored gold total instead of its dictionary count, and
				// its popup appears only when that total is positive.
				if (id == GameGlobal.goldItemID) {
					awardList [i].InitICon (itemCof, false, false, gold);
				} else {
					awardList [i].InitICon (itemCof, false, false, item.Value);
				}
				awardList [i].gameObject.SetActive (true);
				Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
				if (MessageWindow.Instance != null)
				{
					if (id != GameGlobal.goldItemID)
					{
						MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1002, StringX.GetStringX(itemCof.sName) + "*" + item.Value.ToString()));
					}
					else
					{
						if(gold >0)
							MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1002, Language.Get("20116") + "*" + gold.ToString()));
					}
				}
				i++;
				// At most five award icons are filled, matching the five reveals a row allows.
				if (i >= 5) {
					break;	
				}
			}
		}
		
		// After a level-up, the home window's player info is refreshed before the level-up window
		// plays.
		if (HomeWindow.Instance != null && Single<CAccountData>.Instance.bIsLevelup)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if(Single<CAccountData>.Instance.bIsLevelup == true){
			Single<CUIManager>.Instance.UIState = eUIState.eUI_PlayerLevelUP;
			if (PlayerLeveUpWindow.Instance != null)
			{
				PlayerLeveUpWindow.Instance.OnPlayLevelup();
			}
		}
	}

	public void InitUI(Dictionary<ushort , uint> allReawardDic , List<SMsgS2CReward> rewardList , List<List<SItemCountInfo>> itemList){

		 List<SItemCountInfo> list = new List<SItemCountInfo>();
		GameObject sweetItemGo = create ();
		// rewardList must hold at least one entry; count is the number of rounds in itemList, and
		// exp is the first round's experience only.
		count = itemList.Count;
		exp = rewardList [0].uiGetExp;
		// The gold total comes from the combined rewards when present, otherwise from the first
		// round times the rounds.
		if (allReawardDic.ContainsKey (GameGlobal.goldItemID)) {
			gold = allReawardDic [GameGlobal.goldItemID];
		} else {
			// For example, 100 gold in the first round over 3 rounds gives 300.
			gold = rewardList [0].uiGold * (uint)count;
		}
		
		
		foreach (KeyValuePair<ushort,uint> item in allReawardDic) {
			SItemCountInfo test;
			test = new SItemCountInfo();
			test.usItemId = item.Key;
			// Counts are cut to 16 bits, so a total above 65535 wraps around.
			test.usCount = (ushort)item.Value;  
			list.Add( test );
		}
		// The combined rewards go into one row shown as round 0 with the first round's exp and
		// gold, and that row is then hidden.
		sweetItemGo.GetComponent<SweepingItem> ().InitUI (rewardList [0].uiGetExp, rewardList [0].uiGold, 0 , list);
		sweetItemGo.SetActive (false);
	}
	public void InitUI(List<SMsgS2CReward> rewardList , List<List<SItemCountInfo>> itemList){
		
	}



	void OnDisable(){
		Clear ();

	}

	void OnDestroy(){
		// Destroys the remaining rows, detaches the exit handler and clears the static Instance so
		// no stale window is reached.
		foreach (GameObject go in pList) {
			DestroyImmediate (go.gameObject);
		}
		pList.Clear ();
		pList = null;
		UIEventListener.Get (btn_exit).onClick = null;
		btn_exit = null;
		itemDic.Clear ();
		sweepItem = null;
		Instance = null;
	}





	public void SweepReaward(){
	}
}
