/*
 * Shows the pet maps ten per page. initMapInfo hides all cached points, sets which page buttons
 * are visible for the current page, and creates or re-initialises the points for that page's keys,
 * keeping them in petMapDic. Enabling the window returns it to page 0, and the add and sub buttons
 * step CurNum before calling initMapInfo. petMapInfoWindow reads petMapDic when it closes, and
 * OnDestroy clears the map together with the button handlers and Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class petMapWindow : BaseWindow
{

	static public petMapWindow Instance { get; private set; }
	public GameObject CloseButton;


    [Header("地图信息")]
	public GameObject btnAdd;
	public GameObject btnSub;
	public GameObject mapRoot;
	public GameObject petMapInfoRoot;
	private GameObject prefab;

	public Dictionary<UInt16,GameObject> petMapDic = new Dictionary<ushort,GameObject>();

	private int TotalNum;
	private int CurNum;

	void Awake()
	{
		Instance = this;
        base.Awake(false);

		prefab = Resources.Load("PetMapItem") as GameObject;

		petMapDic.Clear();

		// The page count rounds up, so 23 maps give 3 pages.
		TotalNum = Mathf.CeilToInt(Single<GameConfig>.Instance.m_SPetMapDic.Count / 10f);
		IConManager.Instance.ChangeSpt("return", ref CloseButton);

		UIEventListener.Get(CloseButton).onClick = delegate(GameObject go)
		{
            LevelMusicManager.instance.PlayMusic((int)MusicID.button_return, false, MusicTag.button);
			gameObject.SetActive(false);
			
			// The action lock root is reopened only when the pet window is not showing.
			if (PetWindow.Instance != null && PetWindow.Instance.gameObject.activeSelf)
				return;
			if (HomeWindow.Instance != null)
				HomeWindow.Instance.OpenActionLockRoot();

		};

		UIEventListener.Get(btnAdd).onClick = delegate(GameObject go)
		{
            LevelMusicManager.instance.PlayMusic((int)MusicID.general_button, false, MusicTag.button);
			initMapInfo(++CurNum);
		};

		UIEventListener.Get(btnSub).onClick = delegate(GameObject go)
		{
            LevelMusicManager.instance.PlayMusic((int)MusicID.general_button, false, MusicTag.button);
			initMapInfo(--CurNum);
		};
	}

	void OnEnable()
	{
		if (HomeWindow.Instance != null)
			HomeWindow.Instance.InitMaskUI(-1);

		RefreshPlayerInfo();

		initMapInfo(0);
	}


	public override void OnStartGameButtonEvent(GameObject go)
	{
		petMapInfoRoot.GetComponent<petMapInfoWindow>().OnStartGameButtonEvent(go);
	}

	private void setSection()
	{
		// With a single page both buttons are hidden; otherwise the first page hides sub and the
		// last page hides add.
		if (TotalNum == 1)
		{
			btnAdd.gameObject.SetActive(false);
			btnSub.gameObject.SetActive(false);
		}
		else
		{
			if (CurNum == 0)
			{
				btnAdd.gameObject.SetActive(true);
				btnSub.gameObject.SetActive(false);
			}
			else if (CurNum == TotalNum - 1)
			{
				btnAdd.gameObject.SetActive(false);
				btnSub.gameObject.SetActive(true);
			}
			else
			{
				btnAdd.gameObject.SetActive(true);
				btnSub.gameObject.SetActive(true);
			}
		}
	}


	private void HideList()
	{
		
		foreach (KeyValuePair<UInt16, GameObject> pair in petMapDic)
		{
			pair.Value.SetActive(false);
		}

	}

	public void initMapInfo(int index)
	{
		HideList();
		CurNum = index;
		setSection();
		int count = Single<GameConfig>.Instance.m_SPetMapDic.Count;
		// Keys are treated as 1-based and consecutive: page 1 of 23 maps covers keys 11 to 20, and
		// page 2 covers keys 21 to 23.
		for (UInt16 i = (UInt16)(index * 10 + 1); i <= Mathf.Min((index + 1) * 10, count); i++)
		{
			SPetMap info = Single<GameConfig>.Instance.m_SPetMapDic[i];
			// Maps with bShow false are skipped and stay hidden.
			if (!info.bShow)
				continue;
			if (petMapDic.ContainsKey(i))
			{
				petMapDic[i].SetActive(true);
				petMapDic[i].GetComponent<petMapItem>().Init(info, i);

			}
			else
			{
				GameObject go = (GameObject)Instantiate(prefab) as GameObject;
				go.transform.parent = mapRoot.transform;
                // New points are placed at the map's v2Pos in mapRoot's local space.
                go.transform.localPosition = (Vector3)info.v2Pos;
				go.transform.localScale = Vector3.one;
				go.GetComponent<petMapItem>().Init(info, i);
				petMapDic.Add(i, go);
			}
		}
	}

	public void RefreshPlayerInfo()
	{
		if (HomeWindow.Instance != null)
			HomeWindow.Instance.RefreshPlayerInfo();
	}


    public void RefreshCount() {
        foreach (KeyValuePair<UInt16,GameObject> pair in petMapDic) {
            // Only visible points are updated here; hidden points are re-initialised when their
            // page is shown.
            if(pair.Value != null && pair.Value.activeSelf){
                pair.Value.GetComponent<petMapItem>().UpdateCount();
            }
        }
    }

	void OnDestroy()
	{
		UIEventListener.Get(CloseButton).onClick = null;
		UIEventListener.Get(btnAdd).onClick = null;
		UIEventListener.Get(btnSub).onClick = null;
		CloseButton = null;
		btnAdd = null;
		btnSub = null;
		petMapDic.Clear();
		petMapDic = null;
		prefab = null;
		Instance = null;
	}
}
