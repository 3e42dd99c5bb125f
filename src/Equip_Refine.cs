/*
 * Drives the refine screen for one piece of equipment: the equipment icon, one row per random
 * attribute with a lock state, and the gold, material and lock material costs. Awake sets the
 * static Instance, which the result screen also reads for its lock states and rows. SetUI must run
 * before the refine button is used, because the click handler reads the data and key it stores.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备洗练界面
/// </summary>
public class Equip_Refine : MonoBehaviour 
{
	public static Equip_Refine Instance;
	
	public CEquipData m_Data;
	public ulong m_Key;
	/// <summary>
	/// Lock material ID and selected lock count, cached by SetUI and SetLockUI; the refine request
	/// sends this cached count.
	/// </summary>
	ushort m_LockMatID;
	byte m_LockNum;
	
	GameObject m_prefab;
	GameObject m_btnClose;
	EquipItem m_EquipItem;
	UIGrid m_Grid;
	GameObject m_btnRefine;
	AwardIcon m_iconGold;
	AwardIcon m_iconConsumeMat;
	AwardIcon m_iconLockMat;
	public List<RefineItem> m_AttObjList = new List<RefineItem>();
	
	void Awake()
	{
		Instance = this;
		m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
		m_btnRefine = MGUtility.GetObj(gameObject, "btn_Refine");
		m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Grid");
		m_EquipItem = MGUtility.GetCompt<EquipItem>(gameObject, "EquipItem");		
		m_EquipItem.awake();
		
		m_iconGold = MGUtility.GetCompt<AwardIcon>(gameObject,"icon_Gold");
		m_iconConsumeMat = MGUtility.GetCompt<AwardIcon>(gameObject,"icon_ConsumeMaterial");
		m_iconConsumeMat.canItem = true;
		// Opens the material origin window for the clicked item and sets its panel depth 50 above
		// the back panel's, so it draws on top.
		UIEventListener.Get(m_iconConsumeMat.gameObject).onClick = delegate(GameObject go) 
		{
			MGUtility.ShowMaterialOrigin(go.GetComponent<AwardIcon>().m_ItemInfo.uiID);
			MaterialOriginWindow.Instance.gameObject.GetComponent<UIPanel>().depth = UI_Back.Instance.ef.CacheTransform.gameObject.GetComponent<UIPanel>().depth + 50;	
		};
		m_iconLockMat = MGUtility.GetCompt<AwardIcon>(gameObject,"icon_LockMaterial");
		m_iconLockMat.canItem = true;
		UIEventListener.Get(m_iconLockMat.gameObject).onClick = delegate(GameObject go) 
		{			
			MGUtility.ShowMaterialOrigin(go.GetComponent<AwardIcon>().m_ItemInfo.uiID);
			MaterialOriginWindow.Instance.gameObject.GetComponent<UIPanel>().depth = UI_Back.Instance.ef.CacheTransform.gameObject.GetComponent<UIPanel>().depth + 50;	
		};
		
		m_prefab = Resources.Load("Back/RefineItem") as GameObject;
		UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
		UIEventListener.Get(m_btnRefine).onClick = OnBtnRefineClick;
	}
	
	/// <summary>
	/// 锁定属性的数量
	/// </summary>
	/// <returns>The lock count.</returns>
	public byte GetLockCount()
	{
		byte num = 0;
		foreach(RefineItem attack in m_AttObjList)
		{
			// Only visible rows in state 1 count, so hidden rows left from an equipment with more
			// attributes are ignored.
			if(attack.m_btState == 1 && attack.gameObject.activeSelf)
			{
				num ++;
			}
		}
		return num;
	}
	
	/// <summary>
	/// 锁住属性重新更新
	/// </summary>
	public void SetLockUI()
	{
		m_LockNum = GetLockCount();
		m_iconLockMat.AwardItemCount.text = MGUtility.GetItemNumWithColor(m_LockMatID, m_LockNum,true);
	}
	
	/// <summary>
	/// 设置界面
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetUI(CEquipData data, ulong key)
	{
		m_Data = data;
		m_Key = key;

		CEquipLevel refineInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(data.usEquipID, data.ucEquipLevel);
		// Returning here leaves every widget as it was, including the previous equipment's rows.
		if (refineInfo == null)
		{
			return;
		}

		m_EquipItem.SetUI(data);

		byte index = 0;
		// Same reuse pattern as the row builder in EquipUtility, except that new rows are named by
		// their index.
		foreach (KeyValuePair<eAttribute, float> pair in data.RandomAttribute)
		{
			if (index >= m_AttObjList.Count)
			{
				GameObject go = Object.Instantiate(m_prefab) as GameObject;
				go.name = index.ToString();
				MGUtility.Attach(m_Grid.gameObject, go);
				RefineItem tempICon = go.GetComponent<RefineItem>();
				m_AttObjList.Add(tempICon);
			}
			m_AttObjList[index].gameObject.SetActive(true);
			m_AttObjList[index].SetUI(data, pair.Key);
			index++;
		}
		for (; index < m_AttObjList.Count; index++)
		{
			m_AttObjList[index].gameObject.SetActive(false);
		}
		m_Grid.Reposition();

		CRefineInfo info = null;
		// Passes a lock count of 0 and ignores the returned state; only the cost fields are used
		// here.
		Single<EquipUtility>.Instance.CanRefine(ref info, 0, refineInfo);
		
		//洗练花费
		CItem item = Single<GameConfig>.Instance.GetItemInfo(GameGlobal.goldItemID);
		// A missing item config stops the method, leaving the later icons and the cached lock
		// count unchanged.
		if (item == null)
		{
			return;
		}
		m_iconGold.InitICon(item, false, false, 0, "[9EFD00]" + info.needGoldNum);
		//消耗材料
		item = Single<GameConfig>.Instance.GetItemInfo(info.matID);
		if (item == null)
		{
			return;
		}
		m_iconConsumeMat.InitICon(item, false, false, 0, MGUtility.GetItemNumWithColor(item.uiID, info.needMatNum, true));
		//锁定产品花费
		m_LockMatID = info.LockMatID;
		item = Single<GameConfig>.Instance.GetItemInfo(info.LockMatID);
		if (item == null)
		{
			return;
		}
		// The lock icon starts at a count of 0 until SetLockUI updates it.
		m_iconLockMat.InitICon(item, false, false, 0, MGUtility.GetItemNumWithColor(item.uiID, 0, true));
		m_LockNum = GetLockCount();
	}
	
	/// <summary>
	/// 界面关闭
	/// </summary>
	/// <param name="go">Go.</param>
	void OnBtnCloseClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic((byte)XmlData.MusicData.indexes.Close, false, MusicTag.button);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 请求洗练
	/// </summary>
	/// <param name="go">Go.</param>
	void OnBtnRefineClick(GameObject go)
	{
		LevelMusicManager.instance.PlayMusic((byte)XmlData.MusicData.indexes.click_button, false, MusicTag.button);
		CRefineInfo info = null;
		CEquipLevel refineInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(m_Data.usEquipID, m_Data.ucEquipLevel);
	    if (refineInfo == null)
	    {
	        return;
	    }
	    // Uses the live lock count, so a player holding fewer lock items than locked rows is
	    // stopped here.
	    eRefineState refineState = Single<EquipUtility>.Instance.CanRefine(ref info, Instance.GetLockCount(), refineInfo);
		switch (refineState)
		{
			case eRefineState.gold: MGUtility.Message(Language.Get("20200")); break;
            case eRefineState.mat: MGUtility.Message(Language.Get("20205")); break;
			// Missing lock material shows the same message as missing refine material.
			case eRefineState.lockMat: MGUtility.Message(Language.Get("20205")); break;
            case eRefineState.limit: MGUtility.Message(Language.Get("DISSATISFACTORY_CONDITION")); break;
            case eRefineState.can: //请求洗练
			    // A lock request carrying only the equipment key goes out before the refine
			    // request.
			    CMsgPacket lockMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EQUIP_LOCK_ATTR);
			    lockMsg.PushU64(m_Key);
			    lockMsg.SendMsgToServer(false, -1f, null);
			    CMsgPacket refineMsg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_EQUIP_REFINE);
			    refineMsg.PushU64(m_Key);
			    // The lock count is followed by an attribute and state byte pair for each shown row
			    // whose state is not 0.
			    refineMsg.PushU16(m_LockNum);
			    foreach(RefineItem attackobj in m_AttObjList)
				{
					if(attackobj.m_btState == 0 || !attackobj.gameObject.activeSelf)
						continue;
					refineMsg.PushU8((byte)attackobj.m_Attribute);
					refineMsg.PushU8(attackobj.m_btState);
				}	
			    refineMsg.SendMsgToServer(true, 10f, null);
				break;
		}	
	}
}
