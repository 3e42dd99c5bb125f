/*
 * Detail panel for one pet map. init fills the cost, combat value, description, remaining plays,
 * rewards and star-condition labels, and stores the scene id, index and buy type. Start and sweep
 * first check the activity value against the shown physical cost. They then compare today's
 * pet-map play count with the allowed count before sending a server request, and open the top-up
 * window instead when no plays are left. Closing re-initialises the matching item in
 * petMapWindow's petMapDic through m_index, so the map shows fresh stars and counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class petMapInfoWindow : BaseWindow {
	static public petMapInfoWindow Instance { get; private set; }

	public UILabel lblDesc;
	public UILabel lblPlayCount;
	public UILabel lblBattle;
	public UILabel lblPhysical;
	public GameObject btnStart;
    public GameObject btnSweep;
	public GameObject btnAddCount;
	public GameObject btnExit;
	public GameObject lblRoot;
    public GameObject lb_NoNeedSdj;
	public AwardIcon[] awardArray;

	public UInt16 selectSceneID;//选中的副本id
	/// <summary>
	/// Allowed plays for the selected map, copied from usPlayCount in init.
	/// </summary>
	UInt16 playCount;
	/// <summary>
	/// Key of the selected map in GameConfig's m_SPetMapDic and in petMapWindow's petMapDic.
	/// </summary>
	UInt16 m_index;

	eBuyCountType buyCountType;


	private UILabel[] m_lbStarConditionArr;

	private List<ElementType> petTypeList;
	void Awake() {
		Instance = this;
		base.Awake(true);

		// The labels are found once, including inactive ones, and init fills them in order.
		m_lbStarConditionArr = transform.Find("MapViewRoot/UIStretch/MapDifficultyInfo/SceneDifficultyList").GetComponentsInChildren<UILabel>(true);

		//close
		UIEventListener.Get(btnExit).onClick = delegate(GameObject go)
		{
            LevelMusicManager.instance.PlayMusic((int)MusicID.button_return, false, MusicTag.button);

			petMapWindow.Instance.petMapDic[m_index].GetComponent<petMapItem>().Init(Single<GameConfig>.Instance.m_SPetMapDic[m_index], m_index);

			gameObject.SetActive(false);
		};


		// add count
		UIEventListener.Get(btnAddCount).onClick = delegate(GameObject go)
		{
            LevelMusicManager.instance.PlayMusic((int)MusicID.recruit_button, false, MusicTag.button);
			AddCount();
		};

		//Start
		UIEventListener.Get(btnStart).onClick = delegate(GameObject go)
		{
            LevelMusicManager.instance.PlayMusic((int)MusicID.recruit_button, false, MusicTag.button);
			OnStartGameButtonEvent(null);
		};


        //扫荡
        UIEventListener.Get(btnSweep).onClick = delegate(GameObject go)
        {
            // Nothing is sent until init has set a scene and a non-zero play limit.
            if (selectSceneID == 0 || playCount == 0) {
                return;
            }

            // The cost is parsed back from the label that init filled with usNeedPhysical; too
            // little activity opens the activity top-up instead.
            if (Single<CAccountData>.Instance.m_usActivityValue < int.Parse(lblPhysical.text)) {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
                if (TopupWindow.Instance != null) {
                    TopupWindow.Instance.show(eBuyCountType.eBCT_Activity);
                }
                return;
            }

            


            LevelMusicManager.instance.PlayMusic((int)MusicID.recruit_button, false, MusicTag.button);

            if (Single<CAccountData>.Instance.GetEctypePlayCount(SceneTypeDef.PetMap) < playCount) {
                CMsgPacket m = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SWEEP_SPIRITWORLD);
                m.SetMsgExtra(4);
                uint num = 0;
                // The gift id has to be set before the packet is built because it is pushed below;
                // an unknown index logs and sends nothing.
                if (Single<GameConfig>.Instance.m_SPetMapDic.ContainsKey(m_index))
                {
                    Single<CSceneManager>.Instance.usGiftID = Single<GameConfig>.Instance.m_SPetMapDic[m_index].usGiftID;
                }
                else
                {
                    Debug.LogError("====m_SPetMapDic:" + m_index);
                    return;
                }
                // SetTriggerCount writes num, which goes into the packet as the byte after the
                // fixed 1.
                Single<CLottery>.Instance.SetTriggerCount((int)eLotteryObtainType.eLO_RuneScrambled, Single<CSceneManager>.Instance.usGiftID , out num);
                m.PushU16(selectSceneID);
                m.PushU8(1);
                m.PushU8((byte)num);
                m.PushU16(Single<CSceneManager>.Instance.usGiftID);

               
                m.SendMsgToServer(true, 10f, null);

            }
            else {
                AddCount();
            }

        };
	}


	//开始游戏
	public override void OnStartGameButtonEvent(GameObject go)
	{
		if (selectSceneID == 0 )
			return;

		if (Single<CAccountData>.Instance.m_usActivityValue < int.Parse(lblPhysical.text) )
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
			if (TopupWindow.Instance != null)
			{
				TopupWindow.Instance.show(eBuyCountType.eBCT_Activity);
			}
			return;
		}
		// The start request is sent only while plays remain; with a limit of 3 and 3 plays used,
		// the buy-count window opens and the method returns.
		if (Single<CAccountData>.Instance.GetEctypePlayCount(SceneTypeDef.PetMap) < playCount)
		{
			CMsgPacket m = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN);
			m.SetMsgExtra(4);
			m.PushU16(selectSceneID);
			m.SendMsgToServer(true, 10f, null);

            // Seeding both maps with 0 gives later reads a key for this scene type and scene.
            if (!Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(SceneTypeDef.PetMap))
			{
                Single<CAccountData>.Instance.m_EctypeCountMap[SceneTypeDef.PetMap] = 0;
			}

			if (!Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(selectSceneID))
			{
				Single<CAccountData>.Instance.m_EctypeEvaluateMap[selectSceneID] = 0;
			}
		}
		else
		{
			AddCount();
			return;
		}

        // Unlike sweep, start sets the gift id only after the request has gone out.
        if (Single<GameConfig>.Instance.m_SPetMapDic.ContainsKey(m_index))
        {
            Single<CSceneManager>.Instance.usGiftID = Single<GameConfig>.Instance.m_SPetMapDic[m_index].usGiftID;
        }
        else
        {
            Debug.LogError("====m_SPetMapDic:" + m_index);
        }
    }




	/// <summary>
	/// Opens the top-up window for the buy type stored by init, tagged with the pet-map scene type.
	/// </summary>
	void AddCount()
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
		if (TopupWindow.Instance != null)
		{
			TopupWindow.Instance.show(buyCountType, (int)SceneTypeDef.PetMap);
		}
	}

	//副本概述、副本类型
	internal void init(SPetMap m_petMap, UInt16 sceneID,UInt16 index)
	{
		buyCountType = m_petMap.buyCountType;
		selectSceneID = sceneID;
		m_index = index;
        byte _evaluate = Single<CAccountData>.Instance.GetEctypeEvaluateMap(selectSceneID);
        // At three stars the no-need label shows and the sweep button switches to the other
        // sprite.
        lb_NoNeedSdj.SetActive(_evaluate == GameConst.DIFFUISE_THREE_STAR );
        if (_evaluate == GameConst.DIFFUISE_THREE_STAR)
        {
            btnSweep.GetComponent<UISprite>().spriteName = "anniu06";
        }
        else {
            btnSweep.GetComponent<UISprite>().spriteName = "anniu10";
        }

		lblPhysical.text = m_petMap.usNeedPhysical.ToString();

		// A zero cost hides the label, but its text is still set to 0, which the start and sweep
		// checks parse.
		lblPhysical.gameObject.SetActive(m_petMap.usNeedPhysical == 0 ? false : true);

		lblBattle.text = m_petMap.uiNeedBattle.ToString();

		lblDesc.text = StringX.GetStringX(m_petMap.desc);

		petTypeList = m_petMap.SceneTypeList;

		playCount = m_petMap.usPlayCount;

		updatePlayCount();

		// Hiding every icon first clears icons left over from a previously shown map that had more
		// rewards.
		hideArray();

		//奖励
		LoadLocalRewardArray(m_petMap.usRewardIDList);

		List<StarConditionBase> starConditionBaseList = Single<StarConditionController>.Instance.GetList(Single<GameConfig>.Instance.GetStarConditionDic(selectSceneID));
		// Only logs when there are too few conditions; the loop below fills only the labels that
		// have a matching condition.
		if(starConditionBaseList.Count < m_lbStarConditionArr.Length)
		{
			Debug.LogError("参数少于3个");
		}

		for(int i = 0; i < m_lbStarConditionArr.Length && i < starConditionBaseList.Count; i++)
		{
			m_lbStarConditionArr[i].text = starConditionBaseList[i].GetDesc();
		}
	}

	public void updatePlayCount()
	{
        byte count = Single<CAccountData>.Instance.GetEctypePlayCount(SceneTypeDef.PetMap,false);
		// With a limit of 5 and 2 used, the label shows 3/5 in green; with 5 used it shows 0 in
		// red and the add-count button appears.
		lblPlayCount.text = (playCount == count?"[ef0000]":"[9DFF00]") + (playCount - count) + "[9DFF00]/" + playCount;

		if (playCount == count)
		{
			btnAddCount.gameObject.SetActive(true);
		}
		else
		{
			btnAddCount.gameObject.SetActive(false);
		}
	}

	void hideArray()
	{
		for (int i = 0; i < awardArray.Length; i++)
		{
			awardArray[i].gameObject.SetActive(false);
		}
	}

	// 加载本地奖励图片
	private void LoadLocalRewardArray(List<SItemCountInfo> usRewardID)
	{
		// Icon slot i matches reward i, so the reward list must be no longer than awardArray; a
		// reward whose item is not found keeps its slot hidden.
		for (int i = 0; i < usRewardID.Count; i++)
		{
			CItem item = Single<GameConfig>.Instance.GetItemInfo(usRewardID[i].usItemId);
			if (item == null)
			{
				Debug.LogError(" Item not Find ID: " + usRewardID[i]);
				continue;
			}

			awardArray[i].gameObject.SetActive(true);
			awardArray[i].InitICon(item,false,false,usRewardID[i].usCount);
		}
	}

    public override void RefreshCount()
    {
        // Runs the base refresh first, then redraws the remaining-play label.
        base.RefreshCount();
        updatePlayCount();
    }
}
