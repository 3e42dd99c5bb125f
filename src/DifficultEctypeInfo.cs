/*
 * Shows a dungeon's difficulty choices. SetUI builds one clickable item per difficulty under the
 * grid, puts the selection marker on the first item, and fills the map, drop and start panels from
 * that difficulty. Clicking another item fills the same panels again through SetDifficultUI and
 * moves the marker onto it. SetUI keeps the count, type, buy and share values in fields, along
 * with the open-day list and description, so each click reuses them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DifficultEctypeInfo : MonoBehaviour
{
	private UILabel m_lbTitle;
	private UILabel m_lbDesc;
	private MapInfo m_MapInfo;
	private DropInfo m_DropInfo;
	private StartGame m_StartGame;
	private UIScrollView m_svDifficult;
	private UIGrid m_gridDifficult;
	private GameObject m_goSelect;
	private GameObject m_preDifficultItem;
	private sDiffuse m_SelectDifficultInfo;
	private UInt16 m_TotalCount;
	private Byte m_btType;
	private bool m_bCanBuy;
	private bool m_bShare;
	private eBuyCountType m_BuyCountType;
	List<Byte> openList;
	string desc;
	/// <summary>
	/// The three child panels get their awake call here, so they are ready before SetUI or a click
	/// reaches them.
	/// </summary>
	void Awake()
	{
		m_lbTitle = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/TopTitleBar/TopTitle/MapNameLabel");
		m_lbDesc = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Desc");
		m_MapInfo = MGUtility.GetCompt<MapInfo>(gameObject, "UIStretchX/MapInfo");
		m_MapInfo.awake();
		m_DropInfo = MGUtility.GetCompt<DropInfo>(gameObject,"UIStretchX/DropInfo");
		m_DropInfo.awake();
		m_StartGame = MGUtility.GetCompt<StartGame>(gameObject,"UIStretchX/btn_Start");
		m_StartGame.awake();
		m_svDifficult = MGUtility.GetCompt<UIScrollView>(gameObject,"ScrollView");
		m_gridDifficult = MGUtility.GetCompt<UIGrid>(gameObject,"ScrollView/UIStretchX/Grid");
		m_goSelect = MGUtility.GetObj(gameObject, "ScrollView/UIStretchX/SelectEffect");
		m_preDifficultItem = Resources.Load("DifficultyItem") as GameObject;
	}

	void OnEnable()
	{
		if (HomeWindow.Instance != null)
			HomeWindow.Instance.InitMaskUI(-1);
	}

	void OnDisable()
	{
		if (HomeWindow.Instance != null && HomeWindow.Instance.ActionLockRoot.activeInHierarchy)
			HomeWindow.Instance.OpenActionLockRoot();
	}

	public void SetUI(SDifficultEctypeInfo info)
	{
		// A missing or empty difficulty list leaves the window unchanged, because the code below
		// needs at least one entry for GetChild(0) and DifficultList[0].
		if (info.DifficultList == null || info.DifficultList.Count == 0)
		{
			return;
		}
		m_lbTitle.text = StringX.GetStringX(info.strTitle);

		CreateDifficultItem(info.DifficultList);
		m_goSelect.transform.parent = m_gridDifficult.GetChild(0);
		m_goSelect.transform.localPosition = Vector3.zero;
		
		// These fields must be set before SetDifficultUI, which passes them on to the map and
		// start panels.
		m_TotalCount = info.usCount;
		m_btType = info.btType;
		m_bCanBuy = info.bCanBuy;
		m_bShare = info.bShare;
		m_BuyCountType = (eBuyCountType)info.btBuyCountType;

		SetDifficultUI(m_bShare, info.DifficultList[0],info.OpenDaysList, info.Desc);
	}
	public void Refresh()
	{
		m_MapInfo.RefreshCount();
	}
	private void CreateDifficultItem(List<sDiffuse> list)
	{
		if (list == null)
		{
			return;
		}
		// Items are created only while the grid is empty, so a later call keeps the existing
		// children and does not rebuild them from a new list.
		if (m_gridDifficult.transform.childCount != 0)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			GameObject go = Instantiate( m_preDifficultItem ) as GameObject;
			MGUtility.Attach(m_gridDifficult.gameObject, go);
			go.GetComponent<DifficultyItem>().initDifficulty(list[i]);
			UIEventListener.Get(go).onClick = OnBtnDiffClick;
		}
	}

	private void SetDifficultUI( bool share, sDiffuse info ,List<Byte> openList = null, string desc = "")
	{
		// Kept so that later item clicks can pass the same open-day list and description back in.
		this.openList = openList;
		this.desc = desc;
		m_SelectDifficultInfo = info;
		m_MapInfo.SetUI(m_SelectDifficultInfo.usSceneId, m_SelectDifficultInfo.SceneCombatVal, m_TotalCount, 0, m_BuyCountType, m_bCanBuy, share);
		m_DropInfo.SetUI(info.Rewards);
		m_StartGame.SetUI(share,m_SelectDifficultInfo.usSceneId, 0, m_TotalCount, m_btType, m_SelectDifficultInfo.diffuseLevel, null, 0, openList);
		// The description label stays hidden unless a non-empty description is given.
		m_lbDesc.gameObject.SetActive(false);
		if (!string.IsNullOrEmpty(desc))
		{
			m_lbDesc.text = StringX.GetStringX(desc);
			m_lbDesc.gameObject.SetActive(true);
		}
	}

	private void OnBtnDiffClick(GameObject go)
	{
        LevelMusicManager.instance.PlayMusic((int)MusicID.recruit_button, false , MusicTag.button);
		SetDifficultUI(m_bShare, go.GetComponent<DifficultyItem>().m_Info,openList, desc);
		// Moving the marker under the clicked item at local zero places it on that item.
		m_goSelect.transform.parent = go.transform;
		m_goSelect.transform.localPosition = Vector3.zero;
	}
}
