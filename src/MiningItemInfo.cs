/*
 * Drives one mining slot cell in the mining window from its slot data (SFam) and index, both set
 * through initData. resetState shows the slot as empty or locked by comparing the slot's grade and
 * VIP requirements with the account. changeState shows the mining pet, its expected rewards and a
 * countdown, and Update keeps the label in step with the timer. Clicking the slot opens the pet
 * picker in MiningWindow for this slot, and the cancel button asks the server to finish mining for
 * the slot's scene. Five child effect objects are toggled to mark the door states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MiningItemInfo : MonoBehaviour
{
    public AwardIcon[] awardArray;
	public GameObject effObj;
    public UILabel lblState;
    public UISprite rewardState;

    public GameObject btnCancel;

    [Header("宠物信息")]
    public GameObject petRoot;
    public UILabel lblPetLevel;
    public UISprite[] petStarArray;
    public UISprite petImage;

    ePetMining curState;


    public UISprite bg;
    /// <summary>
    /// Set only by initData; the click handler, the cancel button, resetState and closeItem all
    /// read it, so initData must run first.
    /// </summary>
    private SFam m_fam;
    //用于控制矿井门开合变化
    public DoorAniState m_aniDoorState;

	//计时器
	public CCalculagraph miningTime;
	private bool isMiningTime;


    //对应的管口索引
    public ushort m_index;
    UITexture m_turDoor;
    GameObject m_obj;
    //每个状态（矿洞打开，采矿中，采矿完成，关闭）对应的特效物体列表
    List<GameObject> m_listEffect = new List<GameObject>();
    void Awake()
    {
        m_obj = gameObject;
        m_turDoor = MGUtility.GetCompt<UITexture>(m_obj, "DoorTur");
        // Each effect starts hidden; only effect 0 is turned on at the end of Awake.
        for (int i = 0; i < 5; i++)
        {
            GameObject temp = MGUtility.GetObj(m_obj, "Effect/Effect_" + i);
            m_listEffect.Add(temp);
            m_listEffect[i].SetActive(false);
        }

        // Selecting this slot hides the selection and pet views, opens the pet list, and hands
        // this slot's data and index to MiningWindow for the next step.
        UIEventListener.Get(this.gameObject).onClick = delegate(GameObject go)
		{
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            MiningWindow.Instance.selectWindow.SetActive(false);
            MiningWindow.Instance.petGo.SetActive(false);
            MiningWindow.Instance.selectPetRoot.SetActive(true);
            MiningWindow.Instance.showPetList();
            MiningWindow.Instance.m_fam = m_fam;
            MiningWindow.Instance.m_index = m_index;
		};
        UIEventListener.Get(this.btnCancel).onClick = (GameObject go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            // Sends only the slot's scene id; the cell's view does not change until new state
            // arrives through changeState or resetState.
            CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FINISH_PETMINING);
            cMsgPacket.PushU16(m_fam.usSceneID);
            cMsgPacket.SendMsgToServer(true, 10f);
        };

		// Created in Awake, so Update and resetState depend on Awake having run.
		miningTime = new CCalculagraph (true);
        m_listEffect[0].SetActive(true);
    }

    /// <summary>
    /// Turns off the closing and open-door effects and the award icons, so a re-enabled cell starts
    /// without them.
    /// </summary>
    void OnDisable()
    {
        if (m_listEffect[3].activeSelf)
        {
            m_listEffect[3].SetActive(false);
        }
        if (m_listEffect[4].activeSelf)
        {
            m_listEffect[4].SetActive(false);
        }
        HideAward();
    }

    void HideAward()
    {
        for (int i = 0; i < awardArray.Length; i++)
        {
            awardArray[i].gameObject.SetActive(false);
        }
    }

    //显示特效
    public void ShowItemEffect(DoorAniState state)
    {
        switch (state)
        {
            case DoorAniState.Continue_Open:
                m_listEffect[1].SetActive(false);
                // Turning the object off and on again re-enables it, so components that start when
                // enabled begin again.
                m_listEffect[1].SetActive(true);
                m_listEffect[4].SetActive(false);
                break;
            case DoorAniState.Open:
                m_listEffect[1].SetActive(false);
                m_listEffect[1].SetActive(true);
                m_listEffect[4].SetActive(true);
                break;
            case DoorAniState.Continue_Close:
                break;
            case DoorAniState.Close:
                m_listEffect[1].SetActive(false);
                m_listEffect[2].SetActive(false);
                m_listEffect[3].SetActive(true);
                break;
            default:
                break;
        }
    }
    //设置领取奖励特效
    public void SetEffectReadyGet()
    {
        m_listEffect[2].SetActive(false);
        m_listEffect[2].SetActive(true);
    }


    public ushort getSceneID()
    {
        return m_fam.usSceneID;
    }
    //设置基础数据
    public void initData(SFam fam, ushort index)
    {
        m_index = index;
        m_fam = fam;
    }

    //设置基本状态
    private void emptyItem()
    {       
        ColorEffect.changeGrey(bg, false);
        ColorEffect.changeTextureGrey(m_turDoor, false);
        m_listEffect[0].SetActive(true);
        gameObject.GetComponent<BoxCollider>().enabled = true;
        lblState.text = Single<CUIManager>.Instance.localText((UInt16)1460);
        curState = ePetMining.ePM_Empty;
        lblState.gameObject.SetActive(true);
        btnCancel.gameObject.SetActive(false);
        petRoot.SetActive(false);
    }

    private void closeItem()
    {
        ColorEffect.changeGrey(bg, true);
        gameObject.GetComponent<BoxCollider>().enabled = false;
        ColorEffect.changeTextureGrey(m_turDoor, true);
        m_listEffect[0].SetActive(false);
        // When both requirements fail, the VIP text written second replaces the level text.
        if (m_fam.btGrade > Single<CAccountData>.Instance.m_ucLevel)
        {
            lblState.text = Single<CUIManager>.Instance.localText((UInt16)1461, m_fam.btGrade.ToString());
        }
        if (m_fam.btVip > Single<CAccountData>.Instance.m_ucVIPLevel)
        {
            lblState.text = Single<CUIManager>.Instance.localText((UInt16)1462, m_fam.btVip.ToString());
        }

        curState = ePetMining.ePM_Cannot;
        lblState.gameObject.SetActive(true);
        btnCancel.SetActive(false);
        petRoot.SetActive(false);
    }
	public void resetState()
	{
		curState = ePetMining.ePM_Empty;
		miningTime.SetTime (-1);
		HideAward();
		// The slot is usable only when the account level reaches btGrade and the VIP level reaches
		// btVip; otherwise it is greyed out and locked.
		if (m_fam.btGrade <= Single<CAccountData>.Instance.m_ucLevel && m_fam.btVip <= Single<CAccountData>.Instance.m_ucVIPLevel)
		{

			emptyItem();
		}
		else 
		{
			closeItem();
		}
	}
    //设置当前是否处于采矿状态
    public void changeState(CPetMines pm, UInt32 time)
    {
        btnCancel.gameObject.SetActive(true);
        // The collider is turned off so an occupied slot cannot be picked again; the pet and
        // rewards are then filled in.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        lblState.gameObject.SetActive(true);
        petRoot.SetActive(true);
        CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(pm.usPetID);
        CItem cItem = Single<GameConfig>.Instance.GetItemInfo(pm.usPetID);
        // An early return here, or when the pet is missing from the account, leaves curState
        // unchanged although the pet root and cancel button are already shown.
        if (petInfo == null || cItem == null) return;

        petImage.atlas = IConManager.Instance.ItemAtlas;
		petImage.spriteName = cItem.PictureName;

        //更新宠物星级
        for (int j = 0; j < petStarArray.Length; j++)
        {
            petStarArray[j].gameObject.SetActive(false);
        }
        CPetData petData;
        if (!Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(pm.usPetID, out petData))
        {
            Debug.LogError("PetID is not found in PetMap: " + pm.usPetID);
            return;
        }

        curState = ePetMining.ePM_Proceed;

        // Whole hours by integer division: a span of 7200 seconds gives 2, and 5400 seconds gives
        // 1.
        UInt32 hours = (pm.uiMiningEndTime - pm.uiMiningStartTime) / 3600;
        UInt32 goldNum;
        UInt32 gemNum;
        MiningWindow.Instance.GetPetResult(pm.usPetID, Single<GameConfig>.Instance.m_famList[m_index].usGoldEight, hours, out goldNum, out gemNum);
        // Rewards fill the icon slots in the order gold, gem, then the quality-based reward item,
        // skipping zero amounts; each step returns if the array is full, which also skips the
        // timer setup below.
        int awardIndex = 0;
        if (goldNum != 0)
        {
            if (awardIndex >= awardArray.Length) return;
            awardArray[awardIndex].InitICon(Single<GameConfig>.Instance.GetItemInfo(GameGlobal.goldItemID), false, false, goldNum);
            awardArray[awardIndex].gameObject.SetActive(true);
            awardIndex++;
        }

        if (gemNum != 0)
        {
            if (awardIndex >= awardArray.Length) return;
            awardArray[awardIndex].InitICon(Single<GameConfig>.Instance.GetItemInfo(GameGlobal.gemItemID), false, false, gemNum);
            awardArray[awardIndex].gameObject.SetActive(true);
            awardIndex++;
        }

        UInt16 itemID = Single<GameConfig>.Instance.m_famList[m_index].GetRewardItem(petInfo.btQuality);
        if (awardIndex >= awardArray.Length) return;
        awardArray[awardIndex].InitICon(Single<GameConfig>.Instance.GetItemInfo(itemID), false, false, 0);
        awardArray[awardIndex].gameObject.SetActive(true);

        // time is compared directly with the end timestamp; the remaining seconds feed the
        // countdown, and otherwise the slot is marked finished at once.
        if (pm.uiMiningEndTime > time)
        {
			miningTime.SetTime((pm.uiMiningEndTime - time));
            btnCancel.GetComponentInChildren<UILabel>().text = Single<CUIManager>.Instance.localText((UInt16)1463);
        }
        else
        {
            SetEffectReadyGet();
            curState = ePetMining.ePM_Over;
            lblState.text = Single<CUIManager>.Instance.localText((UInt16)1464);
            btnCancel.GetComponentInChildren<UILabel>().text = Single<CUIManager>.Instance.localText((UInt16)1465);
        }
    }


    void Update()
    {
		// While the timer runs, the label is refreshed only on frames where miningTime.Update
		// returns true; once the timer stops, a proceeding or finished slot switches to the
		// finished texts and shows the cancel button, every frame.
		if (miningTime.RUN) 
		{
			if (miningTime.Update())
			{
				isMiningTime = false;
				lblState.text = Language.Get("REMAIN_TIME")+miningTime.FormatTime();
			}
		}
		else
		{
			isMiningTime = true;
			if(curState == ePetMining.ePM_Proceed || curState == ePetMining.ePM_Over)
			{
				lblState.text =  Single<CUIManager>.Instance.localText((UInt16)1464);
				btnCancel.gameObject.SetActive(true);
                btnCancel.GetComponentInChildren<UILabel>().text = Single<CUIManager>.Instance.localText((UInt16)1465);
			}
		}
    }
}
