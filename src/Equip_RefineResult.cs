/*
 * Shows the outcome of a refine: the equipment, its current random attributes beside the newly
 * rolled ones, and buttons to refine again, save or close. Lock states and rows come from
 * Equip_Refine.Instance, so the refine screen must already exist. Closing hands control back to
 * the refine screen, rebuilt from the data and key stored here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备洗练结果界面
/// </summary>
public class Equip_RefineResult : MonoBehaviour 
{
	public static Equip_RefineResult Instance;
	
	CEquipData m_Data;
    ulong m_Key;
	EquipItem m_EquipItem;
	UIGrid m_gridBefore;
	UIGrid m_gridCurrent;
	GameObject m_btnRefine;
	GameObject m_btnSave;
	GameObject m_btnClose;
	List<EquipAttributeItem> m_CurObjList = new List<EquipAttributeItem>();
	List<EquipAttributeItem> m_BeforeObjList = new List<EquipAttributeItem>(); 
	
	void Awake()
	{
		Instance = this;
		m_EquipItem = MGUtility.GetCompt<EquipItem>(gameObject, "z/EquipItem");
		m_EquipItem.awake();
		m_gridBefore = MGUtility.GetCompt<UIGrid>(gameObject, "z/Grid_Before");
		m_gridCurrent = MGUtility.GetCompt<UIGrid>(gameObject, "z/Grid_Current");
		m_btnRefine = MGUtility.GetObj(gameObject, "z/btn_GiveUp");
		m_btnSave = MGUtility.GetObj(gameObject, "z/btn_Save");
		m_btnClose = MGUtility.GetObj(gameObject, "z/btn_Close");
		
		UIEventListener.Get(m_btnRefine).onClick = OnBtnRefineClick;
		UIEventListener.Get(m_btnSave).onClick = OnBtnSaveClick;
		UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
	}

	/// <summary>
	/// 设置界面
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetUI(CEquipData Data, Dictionary<eAttribute, float> Dic, ulong Key)
    {
        m_Data = Data;
	    m_Key = Key;
		m_EquipItem.SetUI(Data);

		// The before grid is built first, from the equipment's own attributes.
		Single<EquipUtility>.Instance.SetRandAttUI(m_gridBefore, ref m_BeforeObjList, Data);

		// The row builder reads the data's attribute map, so the new roll is swapped in for the
		// current grid and the old map is put back. Without the restore, the data would keep the
		// unsaved roll.
		Dictionary<eAttribute, float> temp = Data.RandomAttribute;
		Data.RandomAttribute = Dic;
    	Single<EquipUtility>.Instance.SetRandAttUI(m_gridCurrent, ref m_CurObjList, Data);
		Data.RandomAttribute = temp;
	}
	
	/// <summary>
	/// 请求洗练
	/// </summary>
	/// <param name="go">Go.</param>
	void OnBtnRefineClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic((byte)XmlData.MusicData.indexes.Close, false, MusicTag.button);
		CRefineInfo info = null;
		CEquipLevel refineInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(m_Data.usEquipID, m_Data.ucEquipLevel);
	    if (refineInfo == null)
        {
            return;
        }
		// Lock count and rows come from the refine screen, so the same locks apply to the repeat
		// refine. No separate lock request is sent from this screen.
		eRefineState refineState = Single<EquipUtility>.Instance.CanRefine(ref info, Equip_Refine.Instance.GetLockCount(), refineInfo);	
		switch (refineState)
		{
			case eRefineState.gold: MGUtility.Message(Language.Get("20200")); break;
			case eRefineState.mat: MGUtility.Message(Language.Get("20205")); break;
			case eRefineState.lockMat: MGUtility.Message(Language.Get("20205")); break;
            case eRefineState.limit: MGUtility.Message(Language.Get("DISSATISFACTORY_CONDITION")); break;
            case eRefineState.can: //请求洗练
					CMsgPacket refineMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EQUIP_REFINE);
					refineMsg.PushU64(m_Key);
					refineMsg.PushU16(Equip_Refine.Instance.GetLockCount());
					foreach(RefineItem attackobj in Equip_Refine.Instance.m_AttObjList)
					{
						if(attackobj.m_btState == 0)
							continue;
						
						refineMsg.PushU8((byte)attackobj.m_Attribute);
						refineMsg.PushU8(attackobj.m_btState);
					}	
					refineMsg.SendMsgToServer(true, 10f, null);
				break;
		}
	}
	
	/// <summary>
	/// 保存洗练
	/// </summary>
	/// <param name="go">Go.</param>
	void OnBtnSaveClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic((byte)XmlData.MusicData.indexes.click_button, false, MusicTag.button);
		// Only the equipment key is sent with the confirm request.
		CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EQUIP_REFINE_CONFIRM);
		msg.PushU64(m_Key);
		msg.SendMsgToServer(true, 10f, null);
	}
	
	
	/// <summary>
	/// 界面关闭
	/// </summary>
	/// <param name="go">Go.</param>
	void OnBtnCloseClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic((byte)XmlData.MusicData.indexes.click_button, false, MusicTag.button);
        gameObject.SetActive(false);
        // The refine screen is re-enabled and rebuilt from the data and key stored by SetUI.
        Equip_Refine.Instance.gameObject.SetActive(true);
        Equip_Refine.Instance.SetUI(m_Data, m_Key);
    }     
}
