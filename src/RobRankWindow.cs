/*
 * Paged rank window with two tabs. Init resets the page counter and requests positions 1 to 10 for
 * the current tab; SetInfo restarts a coroutine that adds one row every 0.12 seconds from
 * GameConfig.m_RobRankList. Dragging the list to its lower edge requests the next ten. Tab
 * switches and disabling destroy the rows and clear that shared list, and the drag handler is
 * added on enable and removed on disable so it is attached once per enable.
 */
using UnityEngine;
using System.Collections;

public class RobRankWindow : MonoBehaviour {

	public GameObject RobRankBtn;
	public GameObject RevengeRankBtn;
	public GameObject CloseBtn;
	public UILabel PowerLabel;
	public UIScrollView ScorllList;
	public UIGrid Grid;
	public UILabel MyRankLabel;
	private uint _index;
	private RobRankType _robRankType;

	void Awake () {

	}

	void OnEnable () {
		BtnEvent ();
		// Reset to the glory tab on every enable, before Init so the first request uses it.
		_robRankType = RobRankType.Glory_Rank;
		ScorllList.onDragFinished += OnDragFinished;
		Init ();
	}

	public void SetInfo(){
		// Stopping by name first means only one fill runs at a time; the string form is needed to
		// stop a coroutine started by name.
		StopCoroutine("RefreshRankList");
		StartCoroutine ("RefreshRankList");
	}

	void Init(){
		_index = 0;
		//发送请求获取排名列表
		CMsgPacket robrank = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ROB_RANKLIST);
		// The extra byte is 7 for the glory tab and 8 for the other.
		if(_robRankType == RobRankType.Glory_Rank)
            robrank.SetMsgExtra(7);
		else
            robrank.SetMsgExtra(8);
		// Start and end positions of the first page.
		robrank.PushU32(1);
		robrank.PushU32(10);
		robrank.SendMsgToServer(true, 10f, null);

		RobRankBtn.GetComponent<UISprite> ().spriteName = _robRankType == RobRankType.Glory_Rank ? "Tab01" : "Tab02";
		RevengeRankBtn.GetComponent<UISprite> ().spriteName = _robRankType == RobRankType.Shame_Rank ? "Tab01" : "Tab02";
		PowerLabel.text = _robRankType == RobRankType.Shame_Rank ? Language.Get(10987) : Language.Get(10988);
	}

	void BtnEvent () {
		UIEventListener.Get (CloseBtn).onClick = delegate(GameObject go) {
			gameObject.SetActive(false);
		};

		// Unlike the report window, clicking the current tab still clears the rows and sends a new
		// request.
		UIEventListener.Get (RobRankBtn).onClick = delegate (GameObject go) {
			Clean ();
			_robRankType = RobRankType.Glory_Rank;
			Init ();
		};

		UIEventListener.Get (RevengeRankBtn).onClick = delegate (GameObject go) {
			Clean ();
			_robRankType = RobRankType.Shame_Rank;
			Init ();
		};
	}

	void OnDisable () {
		Clean ();
		ScorllList.onDragFinished -= OnDragFinished;
	}

	void Clean () {
		RobRankItem[] temp = Grid.GetComponentsInChildren<RobRankItem> (true);
		for (int i = 0; i < temp.Length; i++) {
			DestroyImmediate (temp [i].gameObject);
		}
		Single<GameConfig>.Instance.m_RobRankList.Clear ();
	}

	IEnumerator RefreshRankList () {
		Debug.Log ("Count = " + Single<GameConfig>.Instance.m_RobRankList.Count);
		// The prefab is loaded again on each run; LoadPrefab returns null when it is missing.
		GameObject prefab = Resources.Load ("RobRankItem") as GameObject;
		int index = 1;
		foreach (RobRankData info in Single<GameConfig>.Instance.m_RobRankList) {
			GameObject item = LoadPrefab (prefab);
			item.transform.parent = Grid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			// The shown position is info.index plus a counter starting at 1; an entry with index
			// 10 placed first shows 11.
			item.GetComponent<RobRankItem> ().SetInfo (info, (int)(info.index + index));
			// Repositioning after each row lays rows out as they arrive rather than at the end.
			Grid.repositionNow = true;
			Grid.Reposition();
			index ++;

			yield return new WaitForSeconds (0.12f);
		}
		yield return 0;
	}

	private GameObject LoadPrefab(GameObject prefab) {
		GameObject obj = null;
		if (prefab != null) {
			obj = Instantiate (prefab) as GameObject;
		}
		return obj;
	}

	private void OnDragFinished(){
		// The offset the panel needs to constrain the list's lower bound; a y of at most 1
		// triggers loading the next page.
		Vector3 offset = ScorllList.panel.CalculateConstrainOffset(ScorllList.bounds.min, ScorllList.bounds.min);
		if (offset.y <= 1.0f) {
			// Every qualifying drag advances the page, whether or not the previous page has
			// arrived.
			this._index ++;
			//加载下十个
			CMsgPacket getm = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ROB_RANKLIST);
			if(_robRankType == RobRankType.Glory_Rank)
				getm.SetMsgExtra(7);
			else
				getm.SetMsgExtra(8);
            // With _index 1 this asks for positions 11 to 20, with 2 for 21 to 30. _index is reset
            // in Init, so each enable and tab switch starts counting again.
            getm.PushU32(1 + this._index * 10);
            getm.PushU32(10 + this._index * 10);
			getm.SendMsgToServer(true, 10f, null);
		}
	}
}
