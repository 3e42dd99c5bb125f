/*
 * Main tab of the player's guild: shows the guild notice with an in-place edit, and seven function
 * entries that open guild sub-windows. The notice edit works as a two-step button. The first click
 * turns on the input box, and the second click sends the text and stores it in the cached guild
 * info. Several entries are gated, on the contribution since the last reward, on the war unlock,
 * or on the guild being at war, and a blocked entry shows a message instead of opening. Start can
 * also open exploration or suppression at once when the UI manager asks for it.
 */
using UnityEngine;

public class MyGuildWindow_Main : MyGuildChild {
	
	private const string CHILD_UI_BASE_PATH = "UI/Template/TemplateChildUIBase";
	
	public GuildInfoItem Exploration;
	public GuildInfoItem Shop;
	public GuildInfoItem Suppress;
	public GuildInfoItem Metallurgy;
	public GuildInfoItem Skill;
	public GuildInfoItem Reward;
	public GuildInfoItem DeclareWar;
	
	private CGuildInfo m_GuildInfo;
	/// <summary>
	/// Change means the button will start editing; Complete means the next click saves.
	/// </summary>
	private ChangeNoticeType m_noticeType;
	
	private GameObject m_obj;
	private GameObject m_ChangeNotice;
	private UISprite m_SpriteFuncBg;
	private UILabel m_LabelInput;
	private UILabel m_LabelNotice;
	private UILabel m_LabelChange;
	public UIInput m_InputNotice;
	private ScrollExtend m_ScrollView;

	void Awake(){
		Init();
	}
	
	/// <summary>
	/// Binds each function entry to its data and handler, then stacks and lays out the scroll view
	/// over this panel.
	/// </summary>
	void Start () {
		Exploration.InitData(new GuildFunc_Exploration(), OnClickExploration);
		Shop.InitData(new GuildFunc_Shop(), OnClickShop);
		Suppress.InitData(new GuildFunc_Suppress(), OnClickSuppress);
		Metallurgy.InitData(new GuildFunc_Metallurgy(), OnClickMetallurgy);
		Skill.InitData(new GuildFunc_Skill(), OnClickSkill);
		Reward.InitData(new GuildFunc_Reward(), OnClickReward);
		DeclareWar.InitData(new GuildFunc_DeclareWar(), OnClickDeclareWar);
		
		m_ScrollView.AddDepth(gameObject.GetComponent<UIPanel>().depth);
		m_ScrollView.Reposition();
		
		// Menu ID 17 opens exploration and 18 opens suppression. The ID is reset to 0 so the jump
		// happens only once.
		if (Single<CUIManager>.Instance.OpenHomeMenuID == 17)
		{
			OnClickExploration(null);
			Single<CUIManager>.Instance.OpenHomeMenuID = 0;
		}
		else if (Single<CUIManager>.Instance.OpenHomeMenuID == 18)
		{
			OnClickSuppress(null);
			Single<CUIManager>.Instance.OpenHomeMenuID = 0;
		}
	}

	/// <summary>
	/// Resets the edit state. It shows the stored notice or a default text, empties and hides the
	/// input, and sets the button back to its modify label. It does nothing while no guild info is
	/// cached.
	/// </summary>
	public void UpdateNotice(){
		if(Single<CAccountData>.Instance.m_selfGuildInfo == null)
		{
			return;
		}
		
		m_GuildInfo = Single<CAccountData>.Instance.m_selfGuildInfo;
		m_LabelNotice.text = GetNoticeResult(m_GuildInfo.Notice);
		m_noticeType = ChangeNoticeType.Change;
		m_InputNotice.value = string.Empty;
		m_InputNotice.gameObject.SetActive(false);
		m_LabelChange.text = Language.Get("MODIFY");
		
	}
	
	/// <summary>
	/// Null or empty notices are replaced by a localized placeholder, so the label is never blank.
	/// </summary>
	string GetNoticeResult(string str)
	{
		if(string.IsNullOrEmpty(str))
		{
			return Language.Get("20075");
		}
		return str;
	}
	
	void OnEnable()
	{
		UpdateNotice();
	}
	
	#region 销毁物体 

	void OnDestroy()
	{
		Clear();
	}
	#endregion
	
	/// <summary>
	/// Members with a job title of 1 or lower get a refusal message. For others, the first click
	/// opens the input and the second sends the text and writes it into the cached guild info.
	/// </summary>
	void onClickChangeNotice( GameObject go)
	{
		if(Single<CAccountData>.Instance.m_selfMemberData == null)
		{
			return;
		}
		if(Single<CAccountData>.Instance.m_selfMemberData.info.btJobTitle <= 1){
			MGUtility.Message(Language.Get(10901));
			return;
		}
		
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		
		if(m_noticeType == ChangeNoticeType.Complete)
		{
			SMsgC2SEditNotice msg = new SMsgC2SEditNotice();
			msg.notice = m_InputNotice.value;
			msg.SerializeSend();
			// The local copy is updated as soon as the message is sent, without waiting for a
			// reply.
			Single<CAccountData>.Instance.m_selfGuildInfo.Notice = m_InputNotice.value;
		}else if(m_noticeType == ChangeNoticeType.Change)
		{
			m_LabelNotice.text = string.Empty;
			m_InputNotice.value = string.Empty;
			m_noticeType = ChangeNoticeType.Complete;
			m_InputNotice.gameObject.SetActive(true);
			m_ChangeNotice.GetComponent<UISprite>().spriteName = "anniu04";
			m_LabelChange.text  = Language.Get("SAVE");
		}
	}
	
	#region Func
	
	private void OnClickDeclareWar(GameObject go)
	{
		if(!Single<CAccountData>.Instance.m_selfGuildInfo.IsGuildWarUnlock())
		{
			MGUtility.Message(string.Format(Language.Get(10891),Single<GameConfig>.Instance.m_guildData.m_GuildWarUnlock));
			return;
		}
		OnClickGuildChildUI(ChildType.DeclareWar);
	}
	
	private void OnClickReward(GameObject go)
	{
		// The contribution counter is added at 0 if missing, so a player with no record counts as
		// 0. Example: 0 against a need of 100 shows the popup with 100 and stops there.
		if(!Single<CAccountData>.Instance.m_GuildCountMap.ContainsKey((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD)){
			Single<CAccountData>.Instance.m_GuildCountMap.Add((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD,0);
		}
		
		if(Single<CAccountData>.Instance.m_GuildCountMap[(ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD] < Single<GameConfig>.Instance.m_guildData.m_WelfarContributionNeed){
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
	        if(MessageWindow.Instance != null){
	            MessageWindow.Instance.PopupMessage(string.Format(Language.Get("10828"),Single<GameConfig>.Instance.m_guildData.m_WelfarContributionNeed) );
	        }
	        return;
		}
		OnClickGuildChildUI(ChildType.Welfare);
	}
	
	private void OnClickSkill(GameObject go)
	{
		OnClickGuildChildUI(ChildType.Skill);
	}
	
	private void OnClickMetallurgy(GameObject go)
	{
		OnClickGuildChildUI(ChildType.Metallurgy);
	}
	
	/// <summary>
	/// Same gate as Reward, but measured against the suppression threshold.
	/// </summary>
	void OnClickSuppress(GameObject go)
	{
		if(!Single<CAccountData>.Instance.m_GuildCountMap.ContainsKey((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD)){
			Single<CAccountData>.Instance.m_GuildCountMap.Add((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD,0);
		}
		if(Single<CAccountData>.Instance.m_GuildCountMap[(ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD] < Single<GameConfig>.Instance.m_suppress.m_uiNeed){
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
	        if(MessageWindow.Instance != null){
	            MessageWindow.Instance.PopupMessage(string.Format(Language.Get("10828"),Single<GameConfig>.Instance.m_suppress.m_uiNeed) );
	        }
	        return;
		}
		OnClickGuildChildUI(ChildType.Suppress);
	}
	
	/// <summary>
	/// Switches the UI to the store state and loads the guild shop, priced in guild activity
	/// currency.
	/// </summary>
	private void OnClickShop(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Store;
		if(StoreWindow.Instance != null){
			StoreWindow.Instance.loadItemData(CAccountData.eCoinType.eCT_GuildActivity,eBuyCountType.eBCT_GuildShopRefresh,eShopType.eST_GuildShop);
		}
	}

	/// <summary>
	/// Public so that Start can open it directly. It uses the same contribution gate, measured
	/// against the exploration threshold.
	/// </summary>
	public void OnClickExploration(GameObject go)
	{
		if(!Single<CAccountData>.Instance.m_GuildCountMap.ContainsKey((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD)){
			Single<CAccountData>.Instance.m_GuildCountMap.Add((ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD,0);
		}
		if(Single<CAccountData>.Instance.m_GuildCountMap[(ushort)CountType.COUNT_GUILD_CONTRIBUTION_FROM_LAST_WEI_REWARD] < Single<GameConfig>.Instance.m_guildExploration.m_uiNeed){
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
	        if(MessageWindow.Instance != null){
	            MessageWindow.Instance.PopupMessage(string.Format(Language.Get("10828"),Single<GameConfig>.Instance.m_guildExploration.m_uiNeed) );
	        }
	        return;
		}
		OnClickGuildChildUI(ChildType.Exploration);
	}
	
	/// <summary>
	/// Every gated entry ends here. A shared child-UI template is created under this tab, raised 50
	/// depth levels, and told which sub-window to show.
	/// </summary>
	private void OnClickGuildChildUI(ChildType childType)
	{
		LevelMusicManager.instance.PlayMusic(8, false, MusicTag.button);
		GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(CHILD_UI_BASE_PATH));
		MGUtility.Attach(this.gameObject, obj);
		MGUtility.AddDepth(gameObject, obj, 50);
		TemplateChildUIBase childUI = obj.GetComponent<TemplateChildUIBase>();
		childUI.ShowGuildChildUI(childType);
	}
	#endregion
	
	private enum ChangeNoticeType
	{
		Change,
		Complete,
	}

	void onChangeInputNotice()
	{
		// Runs on every input change. If the length reported by MGUtility.StrToCharLength is over
		// 60, the text is cut by MGUtility.GetString to 60.
		m_InputNotice.value = MGUtility.StrToCharLength(m_InputNotice.value)>60?MGUtility.GetString(m_InputNotice.value,60):m_InputNotice.value;
	}
	
	/// <summary>
	/// Re-initialisation triggered by the parent window. It resets the notice, updates the red
	/// markers, and greys out DeclareWar while guild war is locked.
	/// </summary>
	public override void InitChild(){
		base.InitChild();
		UpdateNotice();
		Metallurgy.ShowRed();
		Reward.ShowRed();
		
		if(Single<CAccountData>.Instance.m_selfGuildInfo != null){
			ColorEffect.changeGrey(DeclareWar.Spt,!Single<CAccountData>.Instance.m_selfGuildInfo.IsGuildWarUnlock());
		}
	}
	
	/// <summary>
	/// In edit mode the input is first set to the stored notice, then UpdateNotice runs and resets
	/// the notice view and its red markers.
	/// </summary>
	public override void Refresh(){
		if(m_noticeType == ChangeNoticeType.Complete){
			m_InputNotice.value = Single<CAccountData>.Instance.m_selfGuildInfo.Notice;
		}
		UpdateNotice();
		Metallurgy.ShowRed();
		Reward.ShowRed();
	}
	
	private void Init()
	{
		m_obj = gameObject;
		m_ChangeNotice = MGUtility.GetObj(m_obj, "Stretch/ChangeNotice");
		m_LabelInput = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/InputNotice/LabelInput");
		m_LabelNotice = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/LabelNotice");
		m_LabelChange = MGUtility.GetCompt<UILabel>(m_obj, "Stretch/ChangeNotice/LabelChange");
		m_SpriteFuncBg = MGUtility.GetCompt<UISprite>(m_obj, "Stretch/SpriteFuncBg");
		m_ScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "ScrollView");
		m_InputNotice = MGUtility.GetCompt<UIInput>(m_obj, "Stretch/InputNotice");
		
		UIEventListener.Get(m_ChangeNotice).onClick = this.onClickChangeNotice;
		// The change handler is added to the input's onChange list, and Clear later removes it
		// from the same list.
		EventDelegate.Add(m_InputNotice.onChange , this.onChangeInputNotice);
	}
	private void Clear()
	{
		UIEventListener.Remove(m_ChangeNotice);
		m_ChangeNotice = null;
		EventDelegate.Remove(m_InputNotice.onChange,this.onChangeInputNotice);
		m_InputNotice = null;
	}
}
