/*
 * Report window with attack and defence tabs. Each enable resets to the attack tab, requests that
 * tab's reports and rebinds the buttons. Rows are built only when UpdateRobInfo is called, from
 * GameConfig.m_RobInfoList. Switching tabs or disabling destroys all rows and clears that shared
 * list before any new request.
 */
using UnityEngine;

public class RobInfoWindow : MonoBehaviour {
	public GameObject _closeBtn;
	public GameObject _topTitleObj;
	public GameObject _defBtn;
	public GameObject _actBtn;
	public GameObject _RobInfoItemPrefab;
	public UIGrid _grid;
	private RobInfoType _robInfoType;

	void OnEnable() {
		_robInfoType = RobInfoType.RobInfo_Act;
		// Turning the title off and on again makes its components run their disable and enable
		// callbacks anew.
		_topTitleObj.SetActive (false);
		_topTitleObj.SetActive (true);
		Init ();
		BtnEvent ();
	}

	void BtnEvent() {
		UIEventListener.Get (_closeBtn).onClick = delegate(GameObject go) {
			gameObject.SetActive(false);
		};

		UIEventListener.Get (_defBtn).onClick = delegate(GameObject go){
			// Clicking the tab already shown is ignored, so rows are not cleared and no duplicate
			// request is sent.
			if(_robInfoType == RobInfoType.RobInfo_Def)
				return;

			Clean();
			_robInfoType = RobInfoType.RobInfo_Def;
			Init();
		};

		UIEventListener.Get (_actBtn).onClick = delegate(GameObject go){
			if(_robInfoType == RobInfoType.RobInfo_Act)
				return;
			
			Clean();
			_robInfoType = RobInfoType.RobInfo_Act;
			Init();
		};
	}

	public void UpdateRobInfo(){
		FoundItem ();
	}

	void Init(){
		//发送获取信息列表
		CMsgPacket reportmsg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ROB_REPORTS);
		// The tab type travels as the message's extra byte.
		reportmsg.SetMsgExtra((byte)_robInfoType);
		reportmsg.SendMsgToServer(true, 10f, null);

		// The selected tab gets sprite Tab01 and the other Tab02.
		_defBtn.GetComponent<UISprite>().spriteName = _robInfoType == RobInfoType.RobInfo_Def ? "Tab01" : "Tab02";
		_actBtn.GetComponent<UISprite>().spriteName = _robInfoType == RobInfoType.RobInfo_Act ? "Tab01" : "Tab02";
	}

	void FoundItem(){
		// Rows are appended without clearing, so two calls without Clean in between show every
		// entry twice.
		foreach (var info in Single<GameConfig>.Instance.m_RobInfoList) {
			//实例化
			GameObject obj = Instantiate (_RobInfoItemPrefab) as GameObject;
			obj.transform.parent = _grid.transform;
			// After parenting, position and scale are reset so Reposition below alone decides the
			// layout.
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<RobInfoItem>().SetInfo(info, _robInfoType);
		}
		_grid.repositionNow = true;
		_grid.Reposition ();
	}

	void OnDisable () {
		Clean ();
	}

	void Clean() {
		// Passing true also collects inactive rows; DestroyImmediate removes them at once, so they
		// are gone before rows for the next tab are added.
		RobInfoItem[] temp = _grid.GetComponentsInChildren<RobInfoItem> (true);
		for (int i = 0; i < temp.Length; i++) {
			DestroyImmediate (temp [i].gameObject);
		}
		Single<GameConfig>.Instance.m_RobInfoList.Clear ();
	}
}
