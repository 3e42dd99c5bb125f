/*
 * Shows the player's own guild: a header with name, emblem, level, experience, member count, ID
 * and the player's job title, plus three tabs (Main, Members, Apply) that each load a separate
 * child panel. The tab panels are created from Resources the first time they are opened and kept
 * in objDic, so later switches only hide one panel and show the other. UpdateGuildInfo fills the
 * header from the shared account data once that data is present, then re-initialises the visible
 * tab. The founder gets the condition-setting button and a dissolve action, and other members get
 * a leave action. On destroy the tab panels are destroyed and the button listeners are removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyGuildWindow : MonoBehaviour {

	private const string GUILD_MYGUILD_MAIN_PATH = "Guild/MyGuildWindow_Main";
	private const string GUILD_MYGUILD_MEMBERS_PATH = "Guild/MyGuildWindow_Members";
	private const string GUILD_MYGUILD_APPLY_PATH = "Guild/MyGuildWindow_Apply";
	private const string CHANGE_CONDITION_PATH = "UI/Template/TemplateChangeGuildCondition";
	
	/// <summary>
	/// Set, Log and Leave are guild action items. They are bound to their data and click handlers
	/// in Start and UpdateGuildInfo.
	/// </summary>
	public GuildInfoItem Set;
	public GuildInfoItem Log;
	public GuildInfoItem Leave;
	
	/// <summary>
	/// The tab now shown. It is MAX until the first ChangeMyGuildType, so that first switch to Main
	/// is not taken as a repeat.
	/// </summary>
	private eMyGuildState m_myGuildState;
	/// <summary>
	/// Cache of the tab panels, keyed by tab, created on first visit and reused afterwards.
	/// </summary>
	private Dictionary<eMyGuildState, GameObject> objDic;
	private CGuildInfo m_GuildInfo;
	private GameObject m_currentObj;
	/// <summary>
	/// m_obj is this window's own GameObject, used as the root for path lookups and as the parent
	/// of the condition template.
	/// </summary>
	private GameObject m_obj;
	private GameObject m_BtnApply;
	private GameObject m_BtnMain;
	private GameObject m_BtnMembers;
	private GameObject m_Tips;
	private UISprite m_CreateGuildBg;
	private UISprite m_SpritePlayerIcon;
	private UILabel m_LabelPlayerName;
	private UILabel m_LabelGuildContribute;
	private UILabel m_LabelPlayerContribute;
	private UILabel m_LabelLevel;
	private UILabel m_LabelGuildID;
	private UILabel m_LabelJob;
	private UILabel m_LabelMembers;
	private ScrollExtend m_ScrollView;
	
	/// <summary>
	/// Init runs before the cache exists, and Awake runs before Start, so objDic is ready when
	/// Start opens the Main tab.
	/// </summary>
	void Awake(){
		Init();
		m_myGuildState = eMyGuildState.MAX;
		objDic = new Dictionary<eMyGuildState, GameObject>();
	}
	
	void Start () {
		Set.InitData(new MyGuildItem_Set(), OnClickSet);
		Log.InitData(new MyGuildItem_Log(), OnClickLog);
		// Keeps the scroll view's panel 10 depth levels above the window's panel, so it draws on
		// top.
		m_ScrollView.GetScroll.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 10;
		ChangeMyGuildType(eMyGuildState.Main);
		
		// The novice guide resumes only after the Main tab has been built.
		Single<NoviceGuide>.Instance.Resume();
	}

	/* 
	 * 请求公会信息
	 */ 
	public void RequestGuildInfo()
	{			
		// A guild ID of 0 means the player has no guild, so it is logged and no message is built.
		if(Single<CAccountData>.Instance.m_uiGuildID == 0)
		{
			Debug.LogError("GuildID == 0");
		}else{
			SMsgC2SRequestGuildInfo msg = new SMsgC2SRequestGuildInfo(Single<CAccountData>.Instance.m_uiGuildID);
		}
	}
	
	/// <summary>
	/// Works in stages on the cached account data. With no guild info it asks for it and stops.
	/// With no own member record it builds a view-member message for the player's character ID and
	/// stops. Only when both are present does it fill the header.
	/// </summary>
	public void UpdateGuildInfo()
	{
		if(Single<CAccountData>.Instance.m_selfGuildInfo == null)
		{
			RequestGuildInfo();
			return;
		}
		
		if(Single<CAccountData>.Instance.m_selfMemberData == null)
		{
			SMsgC2SViewGuildMember msg = new SMsgC2SViewGuildMember(Single<CAccountData>.Instance.m_uiCharID);
			return;
		}
		// Only the founder sees the Set button. The Leave slot becomes a dissolve action for the
		// founder and a leave action for everyone else.
		Set.gameObject.SetActive(Single<CAccountData>.Instance.m_selfMemberData.info.btJobTitle == (int)CGuildInfo.eJobTitle.eJT_Founder);
		if(Single<CAccountData>.Instance.m_selfMemberData.info.btJobTitle != (int)CGuildInfo.eJobTitle.eJT_Founder){
			Leave.InitData(new MyGuildItem_Leave(),OnClickLeave);
		}else{
			Leave.InitData(new MyGuildItem_break(),OnClickBreak);
		}
		Log.gameObject.SetActive(false);
//		非会员职称都可以申请
		m_BtnApply.gameObject.SetActive(Single<CAccountData>.Instance.m_selfMemberData.info.btJobTitle != (int)CGuildInfo.eJobTitle.eJT_Member);
		m_BtnMain.gameObject.SetActive(true);
		m_BtnMembers.gameObject.SetActive(true);
		Leave.gameObject.SetActive(true);
		m_ScrollView.Reposition();
		m_GuildInfo = Single<CAccountData>.Instance.m_selfGuildInfo;
		m_LabelPlayerName.text = m_GuildInfo.GuildName;
		m_SpritePlayerIcon.atlas = IConManager.Instance.UIAtlas;
		m_SpritePlayerIcon.spriteName = m_GuildInfo.GetEmblemName();

		// Makes sure the total-contribution counter exists, starting at 0, so later lookups of
		// that key do not throw.
		if(!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TotalCon))
		{
			Single<CAccountData>.Instance.m_TotalCountMap.Add((ushort)eActionCountType.eACT_TotalCon, 0);
		}
		m_LabelPlayerContribute.text = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity].ToString();
		// Shows experience against the amount needed for the current level, e.g. 120 exp at a
		// level needing 500 shows "120/500". The member label below shows the current count
		// against the level's limit in the same way.
		m_LabelGuildContribute.text = string.Format("{0}/{1}",m_GuildInfo.uiGuildExp,Single<GameConfig>.Instance.m_guildData.GetNeedExp(m_GuildInfo.ucGuildLevel));
		m_LabelLevel.text = m_GuildInfo.ucGuildLevel.ToString();
		m_LabelMembers.text = string.Format("{0}/{1}",m_GuildInfo.MemberList.Count,Single<GameConfig>.Instance.m_guildData.GetNeedMembers(m_GuildInfo.ucGuildLevel));;
		m_LabelGuildID.text = m_GuildInfo.uiGuildID.ToString();
		m_LabelJob.text = Single<CAccountData>.Instance.m_selfMemberData.GetJobName();
		// After the header is refreshed, the visible tab rebuilds its own content.
		if(m_currentObj != null){
			m_currentObj.GetComponent<MyGuildChild>().InitChild();
		}
		
	}
	
	/// <summary>
	/// Dissolving is refused while the guild has declared an attack or a defense. Otherwise a
	/// confirm box is shown, and the dissolve message is built and sent only from its OK handler.
	/// </summary>
	private void OnClickBreak(GameObject go)
	{
		if(Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareAtk() || Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareDef())
		{
			MGUtility.Message(Language.Get(10884));
			return;
		}
		
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		// The UI state switches to the message state before MessageWindow.Instance is checked, so
		// the confirm box is looked up only after that switch.
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
		if(MessageWindow.Instance != null)
        {
            MessageWindow.Instance.Show(Language.Get("20011"),Language.Get("10834"), eMessageButtonType.eOKCancelButton);
            MessageWindow.Instance.OnOkEvent = delegate()
            {		
				SMsgC2SDisslovedGuild msg = new SMsgC2SDisslovedGuild();
				msg.SerializeSend();
            };
        }
	}
	
	private void OnClickLeave(GameObject go)
	{
		if(Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareAtk() || Single<CAccountData>.Instance.m_selfGuildInfo.IsDeclareDef())
		{
			MGUtility.Message(Language.Get(10883));
			return;
		}
		
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if(MessageWindow.Instance != null)
        {
			// The configured leave cooldown is divided by 3600 before it goes into the text, so
			// 7200 is shown as 2.
			string message = string.Format(Language.Get("10829"), Single<GameConfig>.Instance.m_guildData.m_fLeaveCD/3600.0f);
			
            MessageWindow.Instance.Show(Language.Get("20011"), message, eMessageButtonType.eOKCancelButton);
            MessageWindow.Instance.OnOkEvent = delegate()
            {		
				SMsgC2SLeaveGuild msg = new SMsgC2SLeaveGuild();
				msg.SerializeSend();
            };
        }
	}
	private void OnClickLog(GameObject go)
	{
		//DES:Log暂时不开
	}
	
	/// <summary>
	/// Needs the guild info cached by UpdateGuildInfo. It opens a condition template under this
	/// window, preloaded with the minimum join level and the auto-join setting, and sets it 50
	/// depth levels above the window.
	/// </summary>
	private void OnClickSet(GameObject go)
	{
		if(m_GuildInfo == null)
			return;
		
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(CHANGE_CONDITION_PATH));
		MGUtility.Attach(m_obj, obj);
		
		TemplateChangeGuildCondition condition = obj.GetComponent<TemplateChangeGuildCondition>();
		condition.SetGuildInfo(m_GuildInfo.ucJoinLevelMin, m_GuildInfo.ucAotuJoin);
		MGUtility.AddDepth(gameObject, obj, 50);
	}
	
	#region 销毁物体 
	/// <summary>
	/// Tab panels are destroyed first, then the button listeners are removed.
	/// </summary>
	void OnDestroy()
	{
		ClearObjDic();
		Clear();
	}
	
	/// <summary>
	/// Destroys every cached tab panel still alive and sets the cache to null, so Refresh and tab
	/// switches cannot be used after this.
	/// </summary>
	void ClearObjDic()
	{
		if(objDic != null)
		{
			foreach( KeyValuePair<eMyGuildState, GameObject> kvp in objDic )
			{
			    if (kvp.Value != null)
				{
					GameObject.Destroy(kvp.Value);
			    }
			}
			objDic.Clear();
			objDic = null;
		}
	}
	#endregion
	
	/// <summary>
	/// Clicking the tab already shown does nothing. Otherwise the title effect plays and the chosen
	/// tab's panel becomes the current one.
	/// </summary>
	private void ChangeMyGuildType( eMyGuildState type )
    {
		if(m_myGuildState == type)
		{
			return;
		}

        UI_GuildWindow.Instance.SetTitlePlay();
        m_currentObj = GetStateObject(type);
    }
	
	private void SetBarState()
	{
		// The tab matching m_myGuildState gets the "renwu_anniu2" sprite and the others get
		// "renwu_anniu1".
		m_BtnApply.GetComponent<UISprite>().spriteName = (m_myGuildState == eMyGuildState.Apply) ? "renwu_anniu2" : "renwu_anniu1";
		m_BtnMembers.GetComponent<UISprite>().spriteName = (m_myGuildState == eMyGuildState.Members) ? "renwu_anniu2" : "renwu_anniu1";
		m_BtnMain.GetComponent<UISprite>().spriteName = (m_myGuildState == eMyGuildState.Main) ? "renwu_anniu2" : "renwu_anniu1";
	}
	
	/// <summary>
	/// The order matters. The old panel is hidden under the old key before m_myGuildState is
	/// reassigned, and SetBarState runs after the reassignment so the highlight follows the new
	/// tab.
	/// </summary>
	private GameObject GetStateObject( eMyGuildState type)
    {
		if(objDic.ContainsKey(m_myGuildState))
		{
			objDic[m_myGuildState].SetActive(false);
		}
		
		m_myGuildState = type;
		
		SetBarState();
		
		if(objDic.ContainsKey(m_myGuildState))
		{
			objDic[m_myGuildState].SetActive(true);
		}else{
			// On first visit the tab's prefab is loaded from its path, parented to this window,
			// and its panel depth is offset by the window's, e.g. prefab depth 2 in a window at 30
			// gives 32.
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(GetStateName(m_myGuildState)));
			MGUtility.Attach(this.gameObject, obj);
			obj.GetComponent<UIPanel>().depth = obj.GetComponent<UIPanel>().depth + gameObject.GetComponent<UIPanel>().depth;
			objDic.Add(m_myGuildState,obj);
		}
		return objDic[m_myGuildState];
    }
	
	/// <summary>
	/// Forwards a data refresh to the visible tab. It logs and returns if that tab was never
	/// created or its object is gone.
	/// </summary>
	public void Refresh(){
		if(!objDic.ContainsKey(m_myGuildState)){
			Debug.LogError("Dic is not find Key:" + m_myGuildState);
			return;
		}
		if(objDic[m_myGuildState] == null){
			Debug.LogError("Obj is empty");
			return;
		}
		objDic[m_myGuildState].GetComponent<MyGuildChild>().Refresh();
	}
	
	/// <summary>
	/// Maps each tab to its prefab path. Any other value, such as MAX, fails the assertion and
	/// returns an empty path.
	/// </summary>
	private string GetStateName( eMyGuildState type )
    {
		switch(type)
		{
		case eMyGuildState.Main:
			return GUILD_MYGUILD_MAIN_PATH;
		case eMyGuildState.Members:
			return GUILD_MYGUILD_MEMBERS_PATH;
		case eMyGuildState.Apply:
			return GUILD_MYGUILD_APPLY_PATH;
		default:
			UAssert.Assert(false, "程序", "State Error!" + type);
			return string.Empty;
		}
    }
		
	private void onClickBtnApply( GameObject go) {
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		ChangeMyGuildType(eMyGuildState.Apply);
	}
	
	private void onClickBtnMembers( GameObject go) {
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		ChangeMyGuildType(eMyGuildState.Members);
	}
	
	/// <summary>
	/// Shows a tip at the clicked object's position, using the depth of the nearest parent panel.
	/// </summary>
	private void onClickTip( GameObject go ){
		GameMain.Instance.ShowTip(Language.Get(21035),Language.Get(21036),go.transform.position,gameObject.GetComponentInParent<UIPanel>().depth,true);
	}
	private void onClickBtnMain( GameObject go) {
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		ChangeMyGuildType(eMyGuildState.Main);
	}

	/// <summary>
	/// Looks up the header widgets by child path under this object and wires the tab buttons and
	/// the tip. The tip object starts hidden.
	/// </summary>
	private void Init()
	{
		m_obj = gameObject;
		m_BtnApply = MGUtility.GetObj(m_obj, "Stretch/Bar/BtnApply");
		m_BtnMain = MGUtility.GetObj(m_obj, "Stretch/Bar/BtnMain");
		m_BtnMembers = MGUtility.GetObj(m_obj, "Stretch/Bar/BtnMembers");
		m_LabelPlayerName = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/LabelPlayerName");
		m_LabelGuildContribute = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/_Sprite/_Label/LabelGuildContribute");
		m_LabelPlayerContribute = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/_LabelPlayerContribute/LabelPlayerContribute");
		m_LabelLevel = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/_Sprite/_Sprite/LabelLevel");
		m_LabelGuildID = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/_Sprite/_Label/LabelGuildID");
		m_LabelJob = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/_Sprite/_Label/LabelJob");
		m_LabelMembers = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/_Sprite/_Label/LabelMembers");
		m_CreateGuildBg = MGUtility.GetCompt<UISprite>(m_obj, "Stretch/CreateGuildBg");
		m_SpritePlayerIcon = MGUtility.GetCompt<UISprite>(m_obj, "Stretch/_Sprite/SpritePlayerIcon");
		m_ScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "ScrollView");
		m_Tips = MGUtility.GetObj(m_obj, "Stretch/_Sprite/_Label/Tips");
		UIEventListener.Get(m_BtnApply).onClick = this.onClickBtnApply;
		UIEventListener.Get(m_BtnMain).onClick = this.onClickBtnMain;
		UIEventListener.Get(m_BtnMembers).onClick = this.onClickBtnMembers;
		UIEventListener.Get(m_Tips).onClick = this.onClickTip;
		m_Tips.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Removes the click listeners from the three tab buttons and drops the references.
	/// </summary>
	private void Clear()
	{
		UIEventListener.Remove(m_BtnApply);
		m_BtnApply = null;
		UIEventListener.Remove(m_BtnMain);
		m_BtnMain = null;
		UIEventListener.Remove(m_BtnMembers);
		m_BtnMembers = null;
	}
}
