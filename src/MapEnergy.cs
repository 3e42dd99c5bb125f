/*
 * Runs the energy window: the first row offers the activity-point purchase and the next three show
 * items 121 to 123. The rows are refilled each time the window is enabled. Awake finds the rows
 * and prepares each one before OnEnable fills them.
 */
using UnityEngine;

public class MapEnergy : BaseWindow
{
	private GameObject m_btnClose;
	private EnergyItem[] m_ItemArray;
	public static MapEnergy Instance;

	void Awake()
	{
		base.Awake(false);
		Instance = this;
		m_btnClose = MGUtility.GetObj(gameObject, "MapViewRoot/UIStretch/btn_Close");
		// Includes inactive rows; the order returned decides which row gets the purchase slot.
		m_ItemArray = MGUtility.GetObj(gameObject, "MapViewRoot/UIStretch/Grid").GetComponentsInChildren<EnergyItem>(true);
		UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
		for (int i = 0; i < m_ItemArray.Length; i++)
		{
			m_ItemArray[i].awake();
		}
	}
	void OnEnable(){
		if ( (TemplateSweepChose.Instance != null) && TemplateSweepChose.Instance.gameObject.activeInHierarchy){
			TemplateSweepChose.Instance.HideSweepWindow();
		}	
		SetUI ();
			
				
	}

	public void SetUI()
	{

		m_ItemArray[0].SetUI(null);

		for(int i=1;i<4;i++)
		{
			// i from 1 to 3 gives IDs 121, 122 and 123; a missing config entry leaves that row as
			// it was.
			CItem item = Single<GameConfig>.Instance.GetItemInfo((ushort)(120+i));
			if (item == null)
				continue;
			m_ItemArray[i].SetUI(item);
		}
	}

	private void OnBtnCloseClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
		gameObject.SetActive(false);
	}
}
