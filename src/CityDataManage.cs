/*
 * Keeps city-lord state in a lazily created CityDataManage singleton shared by the window, vote
 * list and handlers below. CityWindow picks its panel on enable from IsCity and IsHaveCity, copies
 * worship, challenge and salary counters from the account's m_TotalCountMap, and turns each button
 * click into a server request by mode and button position. Vote asks for ranking pages of ten and
 * builds one VoteItem per VoteRankData entry. The Test subclasses update the singleton and reach
 * CityWindow through its static Instance, so that window must have run Awake first. ColorEffect
 * greys widget trees and restores cached label colours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// Instance creates the object on the first read and returns that same object afterwards, so every
/// class here sees one set of flags and counters.
/// </summary>
public class CityDataManage
{
	private static CityDataManage instance = null;
	public static CityDataManage Instance
	{
		get
		{
			if(instance == null)
				instance = new CityDataManage();
			return instance;
		}
	}

	/// <summary>
	/// When true, CityWindow shows the lord's button set and CityWorship reports a salary instead
	/// of a worship; CityWindow reads it only in OnEnable.
	/// </summary>
	bool _isCity = false;
	public bool IsCity
	{
		get{ return _isCity; }
		set{ _isCity = value; }
	}

	/// <summary>
	/// False puts CityWindow into the boss-challenge layout, with the boss panel shown and the
	/// player panel hidden.
	/// </summary>
	bool _isHaveCity = false;
	public bool IsHaveCity
	{
		get{ return _isHaveCity; }
		set{ _isHaveCity = value; }
	}

	/// <summary>
	/// Used worship count, compared with MaxCultCount; loaded in CityWindow.Init and raised by one
	/// in CityWorship.Update.
	/// </summary>
	uint _worshipTimes;
	public uint WorshipTimes
	{
		get{ return _worshipTimes; }
		set{ _worshipTimes = value; }
	}

	/// <summary>
	/// Used challenge count, compared with MaxChallengeCount; loaded in CityWindow.Init and reset
	/// to 0 by HomeServer.
	/// </summary>
	uint _cityTimes;
	public uint CityTimes
	{
		get{ return _cityTimes; }
		set{ _cityTimes = value; }
	}

	bool _voteTimes;
	public bool VoteTimes
	{
		get{ return _voteTimes; }
		set{ _voteTimes = value; }
	}

	/// <summary>
	/// When true, challenge requests are refused with a tip, and UpdateUI removes the challenge
	/// button in the boss and player layouts.
	/// </summary>
	bool _onRank;
	public bool OnRank
	{
		get{ return _onRank; }
		set{ _onRank = value; }
	}

	public GameObject CityMast;

	public CArenaMember CityArena = new CArenaMember();

	public List<VoteData> VoteRankData = new List<VoteData>();

	bool _isAttCity;
	public bool IsAttCity
	{
		get{ return _isAttCity; }
		set{ _isAttCity = value; }
	}

	/// <summary>
	/// True when the account's eACT_CitySalary count is nonzero; while true the lord's salary
	/// button shows a tip instead of sending a request.
	/// </summary>
	bool _isGetGold;
	public bool IsGetGold
	{
		get{ return _isGetGold; }
		set{ _isGetGold = value; }
	}

}

//===================================================================================
public class VoteData
{
	public byte ucLevel;
	public ushort usHeroID;
	public uint uiCharID;
	public uint uiBattleValue;
	public string PlayerName;
	public uint uiVote;

	/// <summary>
	/// Copies level, hero, character, battle value and name from the server record; the vote count
	/// comes from the separate voteNum argument.
	/// </summary>
	public static VoteData SetVoteData(SMsgS2CRobbedInfo data, uint voteNum)
	{
		return new VoteData(){
			ucLevel = data.ucLevel,
			usHeroID = data.usHeroID,
			uiCharID = data.uiCharID,
			uiBattleValue = data.uiBattleValue,
			PlayerName = data.PlayerName,
			uiVote = voteNum
		};
	}
}

/// <summary>
/// Assigning onClick replaces the previous delegate, so enabling the panel repeatedly doesn't stack
/// close handlers.
/// </summary>
public class CityRule : MonoBehaviour{
	public GameObject _closeBtn;
	public UILabel _ruleLabel;
	
	void OnEnable()
	{
		_ruleLabel.text = Single<CUIManager>.Instance.localText(10737);


		UIEventListener.Get(_closeBtn).onClick = (go)=>
		{
			gameObject.SetActive(false);
		};
	}
}
//===================================================
//主城界面
//===================================================
public class CityWindow : BaseWindow 
{
	public static CityWindow Instance;

	public GameObject _playerObj;
	public GameObject _cityObj;
	public GameObject _bossObj;
	public GameObject _barObj;
	public GameObject _ruleObj;
	public GameObject _voteObj;

	public GameObject[] _playerBtns;
	public GameObject[] _cityBtns;
	public GameObject[] _bossBtns;

	public UILabel[] _playerLabel;
	public UILabel[] _bossLabel;
	
	public UIGrid[] _grid;

	public UISprite _bar;

	public UILabel _name;
	public UILabel _tackLabel;

	/// <summary>
	/// Copy of IsCity taken in OnEnable; SetBtnEvent and UpdateUI use this copy, so a change to
	/// IsCity takes effect only after the window is enabled again.
	/// </summary>
	bool _isCity;
	

	/// <summary>
	/// True while PlayBar fills the worship bar; blocks a second worship and stops a background
	/// click from closing the window mid-fill.
	/// </summary>
	bool _isClickBtn;

	/// <summary>
	/// Position of the last clicked button in whichever array was pressed; UpdateUI uses it to
	/// choose which count label to refresh.
	/// </summary>
	int _index;

	GameObject _cityMast;



	
	void Awake()
	{
		Instance = this;
		Awake(false);


		BtnEvent();
	}

	
	/// <summary>
	/// The player panel ends up shown only when a city exists and the viewer isn't lord, the city
	/// panel only for the lord, the boss panel only when no city exists. With IsCity and IsHaveCity
	/// both false, the player panel is shown and then hidden again in the else branch.
	/// </summary>
	void OnEnable()
	{
		_isCity = CityDataManage.Instance.IsCity;

		
		_playerObj.SetActive(!_isCity);
		_cityObj.SetActive(  _isCity);
		_barObj.SetActive(false);
		_ruleObj.SetActive(false);
		_voteObj.SetActive(false);

		_bossObj.SetActive(!CityDataManage.Instance.IsHaveCity);

		if(CityDataManage.Instance.IsHaveCity)
		{
			_name.text = Single<CUIManager>.Instance.localText(10801);
			_tackLabel.text = Single<CUIManager>.Instance.localText(10736);
		}
		else
		{
			_playerObj.SetActive(false);
			_name.text = Single<CUIManager>.Instance.localText(10786);
			_tackLabel.text = Single<CUIManager>.Instance.localText(10735);
		}





		// Init relies on _isCity having been refreshed above.
		Init();

	
	}
	
	void OnDisable()
	{


	}

	/// <summary>
	/// All three arrays call the same SetBtnEvent with only the button's position, so what an index
	/// means is decided there from the mode, not from the array clicked.
	/// </summary>
	void BtnEvent()
	{
		for(int i = 0
		    ; i < _playerBtns.Length
		    ; i++)
		{
			// Each closure needs its own copy; capturing i would give every handler the loop's
			// final value.
			int index= i;
			UIEventListener.Get(_playerBtns[i]).onClick = (go)=>
			{
				_index = index;
				SetBtnEvent(index);
			};
		}

		for(int i = 0
		    ; i < _cityBtns.Length
		    ; i++)
		{

			int index= i;

			UIEventListener.Get(_cityBtns[i]).onClick = (go)=>
				{
					_index = index;
					SetBtnEvent(index);
				
				};
		}

		for(int i = 0
		    ; i < _bossBtns.Length
		    ; i++)
		{
			int index= i;
			UIEventListener.Get(_bossBtns[i]).onClick = (go)=>
			{
				_index = index;
				SetBtnEvent(index);
			
			};
		}

		UIEventListener.Get(gameObject).onClick = (go)=>
		{
			if(_isClickBtn)
				return;
			gameObject.SetActive(false);
			
		};

	}

	/// <summary>
	/// Asks for ranks 1 to 10, the same first page Vote requests, then copies three account
	/// counters into the singleton. A missing key is first written as 0, so each read below finds
	/// it and the map keeps that key afterwards.
	/// </summary>
	void Init()
	{
		CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CITYMASTER_RANKINFO);
		msg.PushU32(1);
		msg.PushU32(10);
		msg.SendMsgToServer(true, 10f, null);

		//膜拜次数


		if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CityWorshipCount))
			Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityWorshipCount] = 0;
		CityDataManage.Instance.WorshipTimes = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityWorshipCount];
		
		//攻占次数

		if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CityChallengeCount))
			Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityChallengeCount] = 0;
		CityDataManage.Instance.CityTimes = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityChallengeCount];

		if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CitySalary))
			Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CitySalary] = 0;
		CityDataManage.Instance.IsGetGold = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CitySalary] == 0 ? false : true;




		//没有主城

		if(!CityDataManage.Instance.IsHaveCity)
		{
			int num;

			// Remaining tries are the maximum minus the used count truncated to ushort;
			// MaxChallengeCount 5 and CityTimes 2 give the label (3/5).
			num = Single<GameConfig>.Instance.m_cityData.MaxChallengeCount - (ushort)CityDataManage.Instance.CityTimes;
			_bossLabel[0].text = string.Format("({0}/{1})", num, Single<GameConfig>.Instance.m_cityData.MaxChallengeCount);

			// Player buttons from position 3 on are hidden when no city exists and shown again
			// below when one does; positions 0 to 2 aren't touched.
			for(int i = 3
			    ; i < _playerBtns.Length
			    ; i++)
			{
				_playerBtns[i].SetActive(false);
			}
		}
		else
		{
			for(int i = 3
			    ; i < _playerBtns.Length
			    ; i++)
			{
				_playerBtns[i].SetActive(true);
			}

			if(!_isCity)//玩家
			{
				int num;
				num = Single<GameConfig>.Instance.m_cityData.MaxCultCount - (ushort)CityDataManage.Instance.WorshipTimes;
				_playerLabel[0].text = string.Format("({0}/{1})", num, Single<GameConfig>.Instance.m_cityData.MaxCultCount);
				
				
				num = Single<GameConfig>.Instance.m_cityData.MaxChallengeCount - (ushort)CityDataManage.Instance.CityTimes;
				_playerLabel[1].text = string.Format("({0}/{1})", num, Single<GameConfig>.Instance.m_cityData.MaxChallengeCount);
			}
			else
			{
			}
		}




	}

	/// <summary>
	/// Indices per mode. No city: 0 challenge, 1 vote, 2 daily roll, 3 rules. Lord: 0 vote, 1
	/// salary, 2 daily roll, 3 rules. Non-lord: 0 worship, 1 vote, 2 challenge, 3 daily roll, 4
	/// role-data check, 5 rules. Any other index does nothing.
	/// </summary>
	void SetBtnEvent(int btnId)
	{

		if(!CityDataManage.Instance.IsHaveCity)
		{
			switch(btnId)
			{
				case 0:
					OnStartGameButtonEvent(null);
					break;
				case 1:
					_voteObj.SetActive(true);
					break;
				case 2:
					// The roll request goes out only while eACT_CityDailyRoll is 0; any other
					// value shows a message instead. The same gate repeats in the other two
					// tables.
					if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CityDailyRoll))
						Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll] = 0;
					
					if(Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll] != 0)//是否重置
					{
						MGUtility.Message(Language.Get(10953));
						return;
					}
					
					CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CITY_ROLL);
					msg.SendMsgToServer(true, 10f, null);
					break;
				case 3:
					_ruleObj.SetActive(true);
					break;
			}
			return;
		}

		if(_isCity)//是城主
		{
			switch(btnId)
			{
			case 0:
				
				_voteObj.SetActive(true);
				//投票
				break;
			case 1:

				if(CityDataManage.Instance.IsGetGold)
				{
					Tips(Language.Get(10787));
					return;
				}

				CMsgPacket msgsalary = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CITY_SALARY);
				msgsalary.SendMsgToServer(true, 10f, null);
				//领取俸禄
				break;
			case 2:
				if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CityDailyRoll))
					Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll] = 0;

				if(Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll] != 0)//是否重置
				{
					MGUtility.Message(Language.Get(10953));
					return;
				}

				CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CITY_ROLL);
				msg.SendMsgToServer(true, 10f, null);
				break;
			case 3:
				_ruleObj.SetActive(true);
				break;
			}
		}
		else//不是城主
		{
			switch(btnId)
			{
			case 0:
				// Worship stops once WorshipTimes reaches MaxCultCount; the request itself is sent
				// later by PlayBar.
				if(CityDataManage.Instance.WorshipTimes >= Single<GameConfig>.Instance.m_cityData.MaxCultCount)
				{
					Tips(Language.Get(10788));
					return;
				}

				if(_isClickBtn)
					return;
				_barObj.SetActive(true);
				// The string overload of StopCoroutine stops only coroutines started by name,
				// matching the call below; with _isClickBtn set on PlayBar's first step, at most
				// one bar runs.
				StopCoroutine("PlayBar");
				StartCoroutine("PlayBar");
				break;
			case 1:
				_voteObj.SetActive(true);
				//投票
				
				break;
			case 2:
				OnStartGameButtonEvent(null);
				//挑战
			
				break;
			case 3:
				if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CityDailyRoll))
					Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll] = 0;
				
				if(Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll] != 0)//是否重置
				{
					MGUtility.Message(Language.Get(10953));
					return;
				}
				
				CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CITY_ROLL);
				msg.SendMsgToServer(true, 10f, null);
				break;
			case 4:
				CMsgPacket msgCheck = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CHECK_ROLEDATA);
				Debug.Log(CityDataManage.Instance.CityArena.uiPlayerID);
				msgCheck.PushU32(CityDataManage.Instance.CityArena.uiPlayerID);
				msgCheck.SendMsgToServer(true, 10f, null);
				break;
			case 5:
				_ruleObj.SetActive(true);
				break;
			}
		}

	}

	/// <summary>
	/// Fills _bar linearly over three seconds, then hides it, clears _isClickBtn and sends the
	/// worship request; at 1.5 s elapsed fillAmount is 0.5. Disabling the window mid-fill stops the
	/// coroutine, so no request is sent.
	/// </summary>
	IEnumerator PlayBar()
	{
		_isClickBtn = true;
		float start = 0F;
		float end = 1F;
		float waitTime = 0f;
		while (waitTime < 3f)
		{
			waitTime += Time.deltaTime;
			_bar.fillAmount = Mathf.Lerp(start, end, waitTime / 3f);
			yield return 0;
		}
		_bar.fillAmount = 1;
		_barObj.SetActive(false);
		_isClickBtn = false;
		
		CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CITY_WORSHIP);
		msg.SendMsgToServer(true, 10f, null);
		yield return 0;
	}



	

	/// <summary>
	/// Refreshes the label for _index after a result. With OnRank set, the boss and player layouts
	/// drop their challenge button and the player layout resets _index to 0, so the worship label
	/// is refreshed; the lord layout only re-lays its grid.
	/// </summary>
	public void UpdateUI()
	{
		// Unity's null check is also true for destroyed objects, so a _playerBtns entry removed
		// earlier ends the refresh here.
		if(_playerBtns[_index] == null)
		{
			Debug.LogError("_playerBtns == null " + _index);
			return;
		}

		int num = 0;

		if(!CityDataManage.Instance.IsHaveCity)
		{
			if(CityDataManage.Instance.OnRank)
			{
				// Destroy takes effect at the end of the frame, so the immediate Reposition can
				// still count the button; repositionNow makes the grid lay out again on its next
				// update.
				Destroy(_bossBtns[0]);
				_grid[2].Reposition();
				_grid[2].repositionNow = true;
			}
			return;
		}

		if(!_isCity)
		{

			if(CityDataManage.Instance.OnRank)
			{
				Destroy(_playerBtns[2]);
				_grid[0].Reposition();
				_grid[0].repositionNow = true;
				_index = 0;
			}


			switch(_index)
			{
				case 0:
					num = Single<GameConfig>.Instance.m_cityData.MaxCultCount - (ushort)CityDataManage.Instance.WorshipTimes;
					_playerLabel[0].text = string.Format("({0}/{1})", num, Single<GameConfig>.Instance.m_cityData.MaxCultCount);
				break;
				case 2:
					num = Single<GameConfig>.Instance.m_cityData.MaxChallengeCount - (ushort)CityDataManage.Instance.CityTimes;
					_playerLabel[1].text = string.Format("({0}/{1})", num, Single<GameConfig>.Instance.m_cityData.MaxChallengeCount);
				break;

			}
		}
		else
		{
			if(CityDataManage.Instance.OnRank)
			{
				_grid[1].Reposition();
				_grid[1].repositionNow = true;
				_index = 0;
			}


			switch(_index)
			{
				case 1:
				break;
				case 2:
				num = Single<GameConfig>.Instance.m_cityData.MaxChallengeCount - (ushort)CityDataManage.Instance.CityTimes;
				break;
				
			}
		}
	}

	

    /// <summary>
    /// OnRank is checked first, so its tip wins even with no tries left. MaxChallengeCount 3 and
    /// CityTimes 3 give num 0 and the out-of-tries tip; otherwise the request carries
    /// LordFightSceneId as a ushort.
    /// </summary>
    public override void OnStartGameButtonEvent(GameObject obj)
    {
		int num;

		num = Single<GameConfig>.Instance.m_cityData.MaxChallengeCount - (ushort)CityDataManage.Instance.CityTimes;
		if(CityDataManage.Instance.OnRank)
		{
			Tips(Language.Get(10789));
			return;
		}
		if(num <= 0)
		{
			Tips(Language.Get(10790));
			return;
		}

		CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CITY_CHALLENGE);
		msg.PushU16((ushort)Single<GameConfig>.Instance.m_cityData.LordFightSceneId);
		msg.SendMsgToServer(true, 10f, null);
    }

	/// <summary>
	/// Shows the text only if a MessageWindow exists; CityWorship and CityVote carry identical
	/// copies.
	/// </summary>
	void Tips(string str)
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		if (MessageWindow.Instance != null)
			MessageWindow.Instance.PopupMessage(str);
	}

}

//===============================================================
//投票（页面）
//===============================================================
public class Vote : MonoBehaviour
{
	public GameObject _closeBtn;

	public UIGrid _grid;
	public UIScrollView _voteScrollView;

	/// <summary>
	/// Ranking page counter: 0 is ranks 1 to 10, and each drag to the bottom adds one.
	/// </summary>
	uint _index;

	List<GameObject> _itemObj = new List<GameObject>();

	/// <summary>
	/// The drag subscription added here is removed in OnDisable, which keeps it from being added
	/// twice on the next opening.
	/// </summary>
	void OnEnable()
	{
		CityDataManage.Instance.VoteRankData.Clear();
		_index = 0;
		ClearItem();

		UIEventListener.Get(_closeBtn).onClick = (go)=>
		{
			gameObject.SetActive(false);
		};
		_voteScrollView.onDragFinished += OnDragFinished;


		CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CITYMASTER_RANKINFO);
		msg.PushU32(1);
		msg.PushU32(10);
		msg.SendMsgToServer(true, 10f, null);
	}

	void OnDisable()
	{
		_voteScrollView.onDragFinished -= OnDragFinished;
		ClearItem();
	}


	

	/// <summary>
	/// DestroyImmediate removes the items at once, so the following Reposition lays out a grid
	/// without them; only objects in _itemObj are destroyed.
	/// </summary>
	public void ClearItem()
	{
		VoteItem[] voteItem = _grid.GetComponentsInChildren<VoteItem>(true);
		
		for(int i = 0
		    ; i < _itemObj.Count
		    ; i++)
		{
			GameObject.DestroyImmediate(_itemObj[i]);
		}



		_grid.Reposition();
		_grid.repositionNow = true;


		_itemObj.Clear();
	}
  	

	/// <summary>
	/// Creates one grid child per VoteRankData entry, passing frmer as SetInfo's rank argument.
	/// Setting the parent keeps the world transform, so local scale and position are reset
	/// afterwards.
	/// </summary>
	public void Creator(uint frmer, uint uTo, uint myIndex)
	{


		GameObject prefab = Resources.Load("VoteItem") as GameObject;
		
		if (prefab == null) {
			Debug.LogError("prefab == null");
			return;
		}
		
		for(int i = 0
		    ; i<CityDataManage.Instance.VoteRankData.Count
		    ; i++)
		{
			GameObject obj = GameObject.Instantiate(prefab) as GameObject;
			obj.transform.parent = _grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;

			
			obj.GetComponent<VoteItem>().SetInfo(CityDataManage.Instance.VoteRankData[i], frmer);
			
			
			_itemObj.Add(obj);
		}
		
		_grid.Reposition();
		_grid.repositionNow = true;
	}

	public void SetUI()
	{

		for(int i = 0
		    ; i < _itemObj.Count
		    ; i ++ )
		{
			_itemObj[i].GetComponent<VoteItem>()._voteBtn.SetActive(false);
		}
	}



	void OnDragFinished()
	{
		// A y offset of 1 or less counts as the bottom and asks for the next ten ranks: after the
		// first such drag _index is 1 and the request covers 11 to 20.
		Vector3 constraint = _voteScrollView.panel.CalculateConstrainOffset(_voteScrollView.bounds.min, _voteScrollView.bounds.min);
		if(constraint.y <= 1f)//XX是最底部Y坐标，Y == 0为最底部
		{
			Debug.Log("xxxx");

			_index++;


			CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CITYMASTER_RANKINFO);

			msg.PushU32(1 + _index * 10);
			msg.PushU32(10 + _index * 10);
			msg.SendMsgToServer(true, 10f, null);

		}
	}


}
//投票条(自定义)
public class VoteItem : MonoBehaviour
{
	public UISprite _headIcon;
	public UILabel _nameLabel;
	public UILabel _comtLabel;
	public UILabel _clanLabel;
	public UILabel _voteLabel;
	public UILabel _levelLabel;

	public GameObject _voteBtn;

	/// <summary>
	/// Snapshot of eACT_CityVoteCount taken in SetInfo; clicks are ignored while it is above 0, and
	/// it changes only when SetInfo runs again.
	/// </summary>
	uint _voteNum;

	public void SetInfo(VoteData data, uint rank)
	{
		_headIcon.atlas = IConManager.Instance.UIAtlas;
		_headIcon.spriteName = Single<GameConfig>.Instance.GetHeroInfo(data.usHeroID).PictureName;
		
		
		_nameLabel.text = data.PlayerName;
		_comtLabel.text = string.Empty + data.uiBattleValue;
		_clanLabel.text = "无";
		_voteLabel.text = string.Empty + data.uiVote;
		_levelLabel.text = string.Empty + data.ucLevel;
		

		if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CityVoteCount))
			Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityVoteCount] = 0;
		_voteNum = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CityVoteCount];

		UIEventListener.Get(_voteBtn).onClick = (go)=>
		{
			if(_voteNum > 0)
				return;
			//投票时间开启
			if(Single<GameConfig>.Instance.m_cityData.UpdateLoadDay == (int)Single<CAccountData>.Instance.LoginDateTime.DayOfWeek)
			{
				// On the day whose weekday number equals UpdateLoadDay, votes are refused from
				// minute m of hour 23, with m = (3600 - VoteLimitTime) / 60; VoteLimitTime 600
				// gives m 50, so voting stops at 23:50. The weekday comes from LoginDateTime, the
				// hour and minute from GameGlobal.Now.
				int hour = GameGlobal.Now.Hour;
				int minute = GameGlobal.Now.Minute;
				
				uint m = (3600 - Single<GameConfig>.Instance.m_cityData.VoteLimitTime)/60;
				if((hour == 23)
					&& minute >= m)
				{
					Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
					if (MessageWindow.Instance != null)
						MessageWindow.Instance.PopupMessage(Language.Get(10791));
					return;
				}
			}

			CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_CITY_VOTE);
			Debug.Log(data.uiCharID);
			msg.PushU32(data.uiCharID);
			msg.SendMsgToServer(true, 10f, null);

		};

	}

}



//===============================================================

public class HomeServer : Test
{
	
	public HomeServer(eTestType testType):base(testType)
	{
	}
	
	/// <summary>
	/// Clears the lord, city, rank and vote flags and the challenge count; WorshipTimes, IsAttCity
	/// and IsGetGold keep their values.
	/// </summary>
	public override void Update(CMsg msg)
	{
		Debug.Log("HomeServer" + Single<GameConfig>.Instance.m_cityData.MonsterID);


		CityDataManage.Instance.IsCity = false;
		CityDataManage.Instance.IsHaveCity = false;
		CityDataManage.Instance.OnRank = false;
		CityDataManage.Instance.VoteTimes = false;

		CityDataManage.Instance.CityTimes = 0;
		
	}
}

public class CityWorship : Test
{

	public CityWorship(eTestType testType):base(testType)
	{
	}
	
	/// <summary>
	/// Both branches add one to WorshipTimes. The lord's tip scales gold and diamonds by account
	/// level, so LoadGoldCount 100 at level 20 shows 2000; otherwise the tip shows CultGoldCount
	/// times level and CityWindow refreshes.
	/// </summary>
	public override void Update(CMsg msg)
	{

		if(CityDataManage.Instance.IsCity)
		{
			Debug.Log("CityWorship");

			ushort gold = Single<GameConfig>.Instance.m_cityData.LoadGoldCount;
			ushort diamond = Single<GameConfig>.Instance.m_cityData.LoadDiamondCount;
			
			
			CityDataManage.Instance.WorshipTimes++;//次数加1
			Tips(string.Format("领取俸禄成功，获得:{0} 金币，{1} 钻石", (int)(gold)*Single<CAccountData>.Instance.m_ucLevel ,(int)(diamond)*Single<CAccountData>.Instance.m_ucLevel));
		}
		else
		{
			Debug.Log("CityWorship");
			
			ushort value = Single<GameConfig>.Instance.m_cityData.CultGoldCount;
			
			CityDataManage.Instance.WorshipTimes++;//次数加1
			Tips("膜拜成功，获得: " + value * Single<CAccountData>.Instance.m_ucLevel);
			CityWindow.Instance.UpdateUI();
		}
		
	}

	void Tips(string str)
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		if (MessageWindow.Instance != null)
			MessageWindow.Instance.PopupMessage(str);
	}
}

public class CityVote : Test
{
	
	public CityVote(eTestType testType):base(testType)
	{
	}
	
	/// <summary>
	/// Needs CityWindow.Instance and a Vote component on _voteObj. The reward shown is
	/// VoteGoldCount without the level scaling worship uses.
	/// </summary>
	public override void Update(CMsg msg)
	{
		CityDataManage.Instance.VoteTimes = true;
		CityWindow.Instance._voteObj.GetComponent<Vote>().SetUI();
		ushort gold = Single<GameConfig>.Instance.m_cityData.VoteGoldCount;
		
		
		
		Tips("投票成功，获得: " + gold);
		
		Debug.Log("CityVote");
		
	}
	
	void Tips(string str)
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		if (MessageWindow.Instance != null)
			MessageWindow.Instance.PopupMessage(str);
	}
}

public class CityRank : Test
{
	
	public CityRank(eTestType testType):base(testType)
	{
	}
	
	public override void Update(CMsg msg)
	{
		Debug.Log("CityRank");
		
	}
}




public class ColorEffect
{
    /// <summary>
    /// Saved label state per root object, in GetComponentsInChildren order; restoring reads it back
    /// by index and removes the entry.
    /// </summary>
    static Dictionary<GameObject, sLabel[]> m_LabelColorArray = new Dictionary<GameObject, sLabel[]>();

    public static void changeTextureGrey(UITexture texture, bool isGrey)
    {
        GameObject go = texture.gameObject;
        if (go == null)
        {
            return;
        }

        // The three-argument Color sets alpha to 1, so any earlier tint or transparency is
        // replaced: grey gives (0, 1, 1, 1), normal gives white.
        texture.color = new Color(isGrey ? 0 : 1, 1, 1);
    }

    public static void changeGrey(UI2DSprite sprite, bool isGrey)
    {
        sprite.color = new Color(isGrey ? 0 : 1, 1, 1);
    }

    /// <summary>
    /// A live GameObject goes to the GameObject overload, so the sprite's whole child hierarchy
    /// changes and its label colours are cached.
    /// </summary>
    public static void changeGrey(UISprite sprite, bool isGrey)
    {
        GameObject go = sprite.gameObject;
        if (go == null)
        {
            sprite.color = new Color(isGrey ? 0 : 1, 1, 1);
            return;
        }

        changeGrey(go, isGrey);
    }

    public static void changeGrey(GameObject go, bool isGrey)
    {
        if (go == null)
        {
            return;
        }

        UISprite[] spArray = go.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite sp in spArray)
        {
            sp.color = new Color(isGrey ? 0 : 1, 1, 1);
        }

        UITexture[] textureArray = go.GetComponentsInChildren<UITexture>(true);
        foreach (UITexture texture in textureArray)
        {
            texture.color = new Color(isGrey ? 0 : 1, 1, 1);
        }

        UILabel[] labelArray = go.GetComponentsInChildren<UILabel>(true);

        if (isGrey)
        {
            int index = 0;
            sLabel[] colors = new sLabel[labelArray.Length];
            foreach (UILabel label in labelArray)
            {
                colors[index++] = new sLabel(label.color, label.applyGradient);
                // Each label turns grey at its own green level; (1, 0.5, 0.2) becomes (0.5, 0.5,
                // 0.5). The gradient flag is saved and switched off.
                label.color = new Color(label.color.g, label.color.g, label.color.g);
                label.applyGradient = false;
            }

            // Only the first grey call stores colours; otherwise a second call would overwrite the
            // originals with already-grey values.
            if (!m_LabelColorArray.ContainsKey(go))
            {
                m_LabelColorArray.Add(go, colors);
            }
        }
        else
        {
            if (!m_LabelColorArray.ContainsKey(go))
            {
                return;
            }

            int index = 0;
            // Matching is by position, so the root must still hold the same labels in the same
            // order as when it was greyed.
            foreach (UILabel label in labelArray)
            {
                label.applyGradient = m_LabelColorArray[go][index].m_bApplyGradient;
                label.color = m_LabelColorArray[go][index++].m_Color;
            }
            m_LabelColorArray.Remove(go);
        }
    }

    private struct sLabel
    {
        public sLabel(Color color, bool apply)
        {
            m_Color = color;
            m_bApplyGradient = apply;
        }

        public Color m_Color;
        public bool m_bApplyGradient;
    }
}
