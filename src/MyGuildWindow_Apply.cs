/*
 * Lists the players who have applied to join the guild, one reused row per application, with a
 * select-all toggle and accept and cancel buttons. Showing the tab builds an apply-list request
 * for the player's guild ID. Refresh then fills the rows from the cached application list. The
 * selected applicants' character IDs are gathered in the guild window's shared sendList, and
 * accept reads from that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyGuildWindow_Apply : MyGuildChild {

	private const string GUILD_MEMBER_PATH = "Guild/Item/TemplateApplyItem";
	
	/// <summary>
	/// Rows keyed by their index in the application list, kept across refreshes and hidden instead
	/// of destroyed.
	/// </summary>
	private Dictionary<int,GameObject> m_objDic;
	
	private UIToggle selectAll;
	
	private GameObject m_obj;
	private GameObject m_BtnRight;
	private GameObject m_BtnLeft;
	private UISprite m_SpriteFuncBg;
	private ScrollExtend m_ScrollView;

	void Awake()	{
		Init();
	}
	
	void Start () {
		// Offsets the scroll view's depth by this tab's panel depth so the rows draw above the
		// tab.
		m_ScrollView.AddDepth(gameObject.GetComponent<UIPanel>().depth);
		selectAll = MGUtility.GetCompt<UIToggle>(m_obj, "Stretch/_Select");
		m_objDic = new Dictionary<int,GameObject>();
		selectAll.value = false;
		// The change handler is added only after the toggle is set to false, so that initial value
		// does not trigger a select-all pass.
		EventDelegate.Add(selectAll.onChange,OnSelectAllChange);
	}
	
	/// <summary>
	/// The handler sets every shown row to the toggle's value and adds or removes its ID in
	/// sendList. An ID of 0 is skipped.
	/// </summary>
	void OnSelectAllChange()
	{
		foreach(KeyValuePair<int , GameObject> kvp in m_objDic){
			if(kvp.Value == null || !kvp.Value.activeSelf){
				continue;
			}
			kvp.Value.GetComponent<TemplateApplyItem>().Select = selectAll.value;
			uint selectCharID = kvp.Value.GetComponent<TemplateApplyItem>().GetSelectCharID();
			if(selectCharID != 0){
				if(!selectAll.value){
					UI_GuildWindow.Instance.sendList.Remove(selectCharID);
					continue;
				}
				// A repeated ID is skipped and the rows after it are still added.
				if(UI_GuildWindow.Instance.sendList.Contains(selectCharID)){
					Debug.LogError("重复的ID："+selectCharID);
					continue;
				}
				UI_GuildWindow.Instance.sendList.Add(selectCharID);
			}
		}
	}
	
	/// <summary>
	/// Runs each time the tab is shown, so the application list is requested again on every visit.
	/// </summary>
	void OnEnable()
	{
		SendMsgApplyList();
	}
	
	/// <summary>
	/// Hides the rows but keeps them in the dictionary, so the next Refresh can reuse them.
	/// </summary>
	void OnDisable()
	{
		if(m_objDic != null){
			foreach(KeyValuePair<int , GameObject> kvp in m_objDic){
				if(kvp.Value != null){
					kvp.Value.SetActive(false);
				}
			}
		}
	}
	
	void ClearDic()
	{
		if(m_objDic != null)
		{
			foreach( KeyValuePair<int, GameObject> kvp in m_objDic )
			{
			    if (kvp.Value != null)
			    {
					// Rows are destroyed immediately rather than at the end of the frame.
					GameObject.DestroyImmediate( kvp.Value );
			    }
			}
			m_objDic.Clear();
			m_objDic = null;
		}
	}
	
	void OnDestroy() 
	{
		Clear();
		ClearDic();
	}
	
	void onClickBtnCancel(GameObject go)
	{
		Debug.Log("取消"+UI_GuildWindow.Instance.sendList.Count);
	}
	
	
	/// <summary>
	/// Does nothing when no applicant is selected. Otherwise it builds the accept message from the
	/// first ID in sendList only.
	/// </summary>
	void onClickBtnOK(GameObject go)
	{
		Debug.Log("同意"+UI_GuildWindow.Instance.sendList.Count);
		
		if(UI_GuildWindow.Instance.sendList.Count == 0)
		{
			return;
		}
		
		CMsgC2SAccpetApply msg = new CMsgC2SAccpetApply(UI_GuildWindow.Instance.sendList[0]);
	}
	
	public override void InitChild(){
		base.InitChild();
	}
	
	private void SendMsgApplyList(){
		CMsgC2SApplyList msg = new CMsgC2SApplyList(Single<CAccountData>.Instance.m_uiGuildID);
	}
	
	public override void Refresh(){
		if(Single<CAccountData>.Instance.m_listGuildApplyTip == null){
			Debug.LogError("GuildApply is none");
			return;
		}
		// Rows are reused by index and extra rows are created when needed. When the list shrinks,
		// leftover rows from earlier are hidden below.
		for( int i = 0;i<Single<CAccountData>.Instance.m_listGuildApplyTip.Count;i++)
		{
			if(m_objDic.ContainsKey(i))
			{
				m_objDic[i].gameObject.SetActive(true);
				m_objDic[i].GetComponent<TemplateApplyItem>().Refresh(Single<CAccountData>.Instance.m_listGuildApplyTip[i]);
			}else{
				GameObject go = m_ScrollView.Create( GUILD_MEMBER_PATH );
				go.GetComponent<TemplateApplyItem>().Refresh(Single<CAccountData>.Instance.m_listGuildApplyTip[i]);
				m_objDic.Add(i,go);
			}
		}
		foreach(KeyValuePair<int , GameObject> kvp in m_objDic){
			if(kvp.Key >= Single<CAccountData>.Instance.m_listGuildApplyTip.Count && kvp.Value != null){
				kvp.Value.SetActive(false);
			}
		}
		// The scroll goes back to the start and then lays out only the rows now shown.
		m_ScrollView.ToStart();
		m_ScrollView.Reposition();
	}

	private void Init()
	{
		m_obj = gameObject;
		m_BtnRight = MGUtility.GetObj(m_obj, "Stretch/BtnRight");
		m_BtnLeft = MGUtility.GetObj(m_obj, "Stretch/BtnLeft");
		m_SpriteFuncBg = MGUtility.GetCompt<UISprite>(m_obj, "Stretch/SpriteFuncBg");
		m_ScrollView = MGUtility.GetCompt<ScrollExtend>(m_obj, "ScrollView");
		UIEventListener.Get(m_BtnRight).onClick = this.onClickBtnOK;
		UIEventListener.Get(m_BtnLeft).onClick = this.onClickBtnCancel;
	}

	private void Clear()
	{
		UIEventListener.Remove(m_BtnRight);
		m_BtnRight = null;
		UIEventListener.Remove(m_BtnLeft);
		m_BtnLeft = null;
	}
}
