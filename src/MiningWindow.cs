/*
 * Builds the mining-site list and runs the flow for sending a pet out to mine. create() makes one
 * entry per m_famList row, and ShowDoorState() then gives each entry a door model whose camera
 * renders into its own RenderTexture. That order matters, because create() fills the texture,
 * scene-ID and entry tables that ShowDoorState() reads. The player picks gold or material, then a
 * duration, then a pet. Picking a pet shows a reward preview, and petGo sends the start request
 * built from selectState, selectTime, m_fam and the chosen pet. Server-driven calls
 * (RefreshDoorState, updateItem, ResetMiningItem) update the entries by scene ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MiningWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so callers such as PetMiningItem check it for null
    /// before use.
    /// </summary>
    public static MiningWindow Instance { get; private set; }

    /// <summary>
    /// Cast to a byte and sent as the message extra of the start request, so eSS_Gold goes as 0 and
    /// eSS_Drug as 1.
    /// </summary>
    public enum eSelectState
    {
        eSS_Gold,           //金币
        eSS_Drug,           //材料

    }

    /// <summary>
    /// Values run 0, 1, 2, and button i in selectTimes is cast straight to this enum, so the
    /// buttons must be ordered one, two and eight hours.
    /// </summary>
    public enum eFamHours
    {
        eOneHour,
        eTwoHours = 1,
        eEightHours,
    }

    public bool isGotoPet;

    public UILabel lblDesc;
    public GameObject miningRoot;
    public GameObject btnClose;
    public UIGrid grid;

    GameObject prefab;

    #region 第一阶段
    /// <summary>
    /// These two lists and m_listDoorId are filled together in create(), so index i in each refers
    /// to the same m_famList row.
    /// </summary>
    private List<RenderTexture> m_listRendTur = new List<RenderTexture>();
    private List<UITexture> m_listUITur = new List<UITexture>();
    private List<ushort> m_listDoorId = new List<ushort>();
    #endregion
    [Header("选择宠物信息")]
    public GameObject SelectRoot;
    public AwardIcon[] awardArray;
    public UIGrid PetGrid;
    public GameObject selectPetRoot;
    public GameObject petGo;
    public GameObject petBack;
    GameObject PetItemBarPrefab;
    public UISprite selectPet;
    public SFam m_fam;

    [Header("选择类型")]
    public GameObject btnSelectClose;           //关闭类型选择
    public GameObject btnGold;
    public GameObject btnDrug;
    public GameObject selectWindow;
    public GameObject selectTimeRoot;
    public GameObject[] selectTimes;

    eSelectState selectState;
    eFamHours selectTime;


    public ushort m_index;

    private bool isSelectPet = false;
    private ushort selectPetID;
    private ePetState selectPetState;
    /// <summary>
    /// Maps scene ID to its entry object; because create() uses Add, two m_famList rows with the
    /// same usSceneID would throw.
    /// </summary>
    private Dictionary<ushort, GameObject> goDic;
    private GameObject m_objDoors;
    private DoorAniState m_doorState;

    void Awake()
    {
        Instance = this;
        base.Awake(false);

        prefab = Resources.Load("MiningItem") as GameObject;
        PetItemBarPrefab = Resources.Load("PetMiningItem") as GameObject;
        goDic = new Dictionary<ushort, GameObject>();

        for( int i = 0; i < selectTimes.Length; i++ )
        {
            // Copies the loop index so each click handler keeps its own button number instead of
            // the final value of i.
            int n = i;
            UIEventListener.Get(selectTimes[i]).onClick = (GameObject go) =>
            {
                LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
                onClickSelectTime(n);
            };
        }

        UIEventListener.Get(petGo).onClick = (GameObject go) =>
        {
            // A pet ID of 0 means no pet is chosen; resetSelectSpt puts it back to 0.
            if (selectPetID == 0)
            {
                //提示
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1480));
                return;
            }

            // selectPetState comes from SetSelectSpt; a fighting pet and a mining pet are refused
            // with different messages and nothing is sent.
            switch (selectPetState)
            {
                case ePetState.ePS_Fighting:
                    {
                        //提示
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                        if (MessageWindow.Instance != null)
                            MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1481));
                        return;
                    }
                case ePetState.ePS_Mining:
                    {
                        //提示
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                        if(MessageWindow.Instance != null)
                            MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1482));
                        return;
                    }
            }

            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);

            // Payload order is the type as extra byte, then duration U8, site scene ID U16, pet ID
            // U16.
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_START_PETMINING);
            msg.SetMsgExtra((byte)this.selectState);
            msg.PushU8((byte)this.selectTime);
            msg.PushU16(m_fam.usSceneID);
            msg.PushU16(selectPetID);
            msg.SendMsgToServer(true, 10f);
        };

        IConManager.Instance.ChangeSpt("return", ref btnClose);
        UIEventListener.Get(btnClose).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            // The marker is moved back under PetGrid before the pet items are destroyed, so it is
            // not destroyed along with the item it sat on.
            resetSelectSpt();
            clearPetList();
            this.gameObject.SetActive( false );
            // isGotoPet is consumed by a single close and then returns to the pet info screen;
            // otherwise the home window's lock root is reopened.
            if (isGotoPet)
            {
                isGotoPet = false;
                Single<CUIManager>.Instance.UIState = eUIState.eUI_PetInfo;
            }
            else if( HomeWindow.Instance != null )
            {
                HomeWindow.Instance.OpenActionLockRoot();
            }
        };

        IConManager.Instance.ChangeSpt("return", ref petBack);
        UIEventListener.Get(petBack).onClick = onClickPetBack;

        UIEventListener.Get(btnSelectClose).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            showFirst(true);
        };

        UIEventListener.Get(btnGold).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            showChild(false);
            setSelectState(eSelectState.eSS_Gold);
        };

        UIEventListener.Get(btnDrug).onClick = (go) =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            showChild(false);
            setSelectState(eSelectState.eSS_Drug);
        };

        // Must run before ShowDoorState, which reads the lists and tables that create() fills.
        create();
        ShowDoorState();
    }

    private void HideAward()
    {
        for( int i = 0; i < awardArray.Length; ++i )
        {
            awardArray[i].gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Drops the pet selection and list, hides the preview, and returns to the site list.
    /// </summary>
    public void onClickPetBack( GameObject go )
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        resetSelectSpt();
        clearPetList();
        selectPetRoot.SetActive(false);
        SelectRoot.gameObject.SetActive(false);
        HideAward();
        showFirst(true);
    }

    /// <summary>
    /// Every time the window is shown it resets to the site list, asks the server for mining data
    /// and reactivates the door rig.
    /// </summary>
    void OnEnable()
    {
        if( HomeWindow.Instance != null )
        {
            HomeWindow.Instance.InitMaskUI(-1);
        }

        selectPetRoot.SetActive( false );
        SelectRoot.gameObject.SetActive(false);
        HideAward();
        showFirst(true);
        RefreshPlayerInfo();
        enterFam();
        m_objDoors.SetActive(true);
    }

    void OnDisable()
    {
    }

    void  OnDestroy()
    {
        // The door rig and render textures are made at runtime, so they are destroyed here; the
        // click handlers are then unhooked.
        GameObject.Destroy(m_objDoors);

        for (int i = 0; i < m_listRendTur.Count; i++)
        {
            GameObject.Destroy(m_listRendTur[i]);
        }
        m_listRendTur.Clear();

        for( int i = 0; i < selectTimes.Length; i++)
        {
            UIEventListener.Get(selectTimes[i]).onClick = null;
        }
        Array.Clear(selectTimes, 0, selectTimes.Length);
        Array.Clear(awardArray, 0, awardArray.Length);
        UIEventListener.Get(petGo).onClick = null;
        UIEventListener.Get(btnClose).onClick = null;
        UIEventListener.Get(petBack).onClick = null;
        UIEventListener.Get(btnSelectClose).onClick = null;
        UIEventListener.Get(btnGold).onClick = null;
        UIEventListener.Get(btnDrug).onClick = null;
        petGo = null;
        btnClose = null;
        petBack = null;
        btnSelectClose = null;
        btnGold = null;
        btnDrug = null;
        goDic.Clear();
        goDic = null;
        prefab = null;
        PetItemBarPrefab = null;
        Instance = null;
    }

    private Dictionary<ushort, Animation> m_dicDoorModelAni
        = new Dictionary<ushort, Animation>();
    private Dictionary<ushort, GameObject> m_dicDoorUIObj
        = new Dictionary<ushort, GameObject>();
    /// <summary>
    /// The "FindGoodThing" rig holds cameras named Camera0, Camera1 and so on, one per entry. Each
    /// camera renders its door into a new 512x512 texture shown on the entry's UITexture. A site
    /// already in m_MinesMap starts in the open end pose, any other in the closed end pose.
    /// </summary>
    private void ShowDoorState()
    {
        m_objDoors = Instantiate(Resources.Load("FindGoodThing")) as GameObject;
        for (int i = 0; i < m_listUITur.Count; i++)
        {
            Camera cma = MGUtility.GetCompt<Camera>(m_objDoors, "Camera" + i);
            Animation doorAni = MGUtility.GetCompt<Animation>(cma.gameObject, "mijingxunbao");
            // This check runs after the camera lookup for index i and ends the whole loop, not
            // just this entry.
            if (i >= m_listDoorId.Count)
            {
                return;
            }
            if (Single<CAccountData>.Instance.m_MinesMap.ContainsKey(m_listDoorId[i]))
            {
                ShowDoorAni(doorAni, DoorAniState.Continue_Open, m_listDoorId[i]);
            }
            else
            {
                ShowDoorAni(doorAni, DoorAniState.Continue_Close, m_listDoorId[i]);
            }
            
            RenderTexture rendTur = new RenderTexture(512, 512, 10);
            cma.targetTexture = rendTur;
            m_listUITur[i].mainTexture = rendTur;
            m_listRendTur.Add(rendTur);
            // Stored so that RefreshDoorState can later find the door by scene ID.
            m_dicDoorModelAni[m_listDoorId[i]] = doorAni;
        }
    }

    public void RefreshDoorState(ushort nSceneId, DoorAniState state)
    {
        // Scene IDs with no door model are ignored.
        if (!m_dicDoorModelAni.ContainsKey(nSceneId))
        {
            return;
        }

        ShowDoorAni(m_dicDoorModelAni[nSceneId], state, nSceneId);
    }

    private void ShowDoorAni(Animation doorAni, DoorAniState state, ushort SceneId = 0)
    {
        // The state is recorded before the checks below, so it changes even when nothing is
        // played.
        m_doorState = state;

        // Without an entry or its MiningItemInfo, neither the entry effect nor the door clip is
        // played.
        if (!m_dicDoorUIObj.ContainsKey(SceneId))
        {
            return;
        }

        MiningItemInfo info = m_dicDoorUIObj[SceneId].GetComponent<MiningItemInfo>();
        if (info == null)
        {
            return;
        }
        info.ShowItemEffect(state);

        switch (state)
        {
            // The Continue_ states jump straight to the end pose, while Open and Close play the
            // moving clip and queue the end pose after it.
            case DoorAniState.Continue_Open:
                //解锁
                doorAni.Play("OpenDoorEnd");
                break;
            case DoorAniState.Open:
                //打开正常门状态
                doorAni.Play("OpenDoor");
                doorAni.PlayQueued("OpenDoorEnd");
                break;
            case DoorAniState.Continue_Close:
                doorAni.Play("CloseDoorEnd");
                break;
            case DoorAniState.Close:
                //关闭正常门状态
                doorAni.Play("CloseDoor");
                doorAni.PlayQueued("CloseDoorEnd");
                break;
            default:
                break;
        }
    }

    public void enterFam()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ENTER_FAM);
        msg.SendMsgToServer(true, 10f);
    }

    /// <summary>
    /// The sprite prefix relabels the duration buttons, e.g. gold gives "ccjb_1", "ccjb_2",
    /// "ccjb_3".
    /// </summary>
    void setSelectState(eSelectState n)
    {
        selectState = n;
        switch (selectState)
        {
            case eSelectState.eSS_Gold:
                setSptName("ccjb_");
                break;
            case eSelectState.eSS_Drug:
                setSptName("ccjyd_");
                break;
        }
    }

    void resetSelectSpt()
    {
        selectPetID = 0;
        isSelectPet = false;
        lblDesc.gameObject.SetActive(true);
        petGo.gameObject.SetActive(false);
        selectPet.gameObject.SetActive(false);
        selectPet.transform.parent = PetGrid.transform;
    }

    /// <summary>
    /// Result is the pet's quality times the rate times n, cut down to a whole number: quality 3,
    /// f4[0] 1.5 and n 2 give 9 coins. f4[1] gives the gems the same way.
    /// </summary>
    public void GetPetResult( ushort key, float[] f4, uint n, out uint coin, out uint gem  )
    {
        CPetInfo pet = Single<GameConfig>.Instance.GetPetInfo( key );

        CPetData data;        
        byte lv = 0;
        if( Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(key, out data) )
        {
            lv = data.btLevel;
        }

        byte i = 0;

        i = pet.btQuality;

        coin = (uint)(i* f4[0] * n);
        gem = (uint)(i* f4[1] * n);
    }

    public void SetSelectSpt(GameObject go, ushort petID)
    {

        CPetInfo pet = Single<GameConfig>.Instance.GetPetInfo(petID);
        if(pet == null)
        {
            Debug.LogError("error"+ petID);
            return;
        }
        selectPetID = petID;
        selectPetState = default(ePetState);
        CPetData petData;
        if (Single<CAccountData>.Instance.m_PetDataDic.TryGetValue(petID, out petData))
        {
            // Fighting is tested first, so a pet with both bits set counts as fighting.
            if (GameGlobal.BitIsOn(petData.uiState, (ushort)ePetState.ePS_Fighting))
                selectPetState = ePetState.ePS_Fighting;
            else if (GameGlobal.BitIsOn(petData.uiState, (ushort)ePetState.ePS_Mining))
                selectPetState = ePetState.ePS_Mining;
        }
        isSelectPet = true;
        lblDesc.gameObject.SetActive(false);
        SelectRoot.gameObject.SetActive(true);
        petGo.gameObject.SetActive(true);
        selectPet.gameObject.SetActive(true);
        // The marker is parented to the clicked item, so it shows on top of that pet.
        selectPet.transform.parent = go.transform;
        selectPet.transform.localPosition = new Vector3(0, 0, 0);
        selectPet.transform.localScale = Vector3.one;
        selectTime = eFamHours.eTwoHours;

         uint coin = 0;
         uint gem = 0;

        // m_index must be within m_famList before the reward rates are read; otherwise no preview
        // is shown.
        if( m_index >= Single<GameConfig>.Instance.m_famList.Count )
        {
            Debug.LogError("length error");
            return;
        }
        GetPetResult( petID, Single<GameConfig>.Instance.m_famList[m_index].usGoldEight, GameGlobal.uiMiningTime, out coin, out gem  );

        // Slots fill in order coin, gem, item, and a zero amount takes no slot. With 0 coins and 5
        // gems, the gem goes in slot 0 and the item in slot 1.
        int n = 0;
        if( coin != 0 )
        {            
            if( n >= awardArray.Length )
            {
                return;
            }
            awardArray[n].InitICon(Single<GameConfig>.Instance.GetItemInfo(GameGlobal.goldItemID), false, false, coin, null);
            awardArray[n].gameObject.SetActive(true);
            n++;
        }

        if( gem != 0 )
        {            
            if( n >= awardArray.Length )
            {
                return;
            }
            awardArray[n].InitICon(Single<GameConfig>.Instance.GetItemInfo(GameGlobal.gemItemID), false, false, gem, null);
            awardArray[n].gameObject.SetActive(true);
            n++;
        }


        ushort itemID = Single<GameConfig>.Instance.m_famList[m_index].GetRewardItem( pet.btQuality );
        if(n >= awardArray.Length)
        {
            return;
        }
        awardArray[n].InitICon(Single<GameConfig>.Instance.GetItemInfo(itemID), false, false, 0, null);
        awardArray[n].gameObject.SetActive(true);
    }

    void setSptName(string name)
    {
        for (int i = 0; i < selectTimes.Length; i++)
        {
            selectTimes[i].GetComponent<UISprite>().spriteName = name + (i + 1);
        }
    }

    public void showPetList()
    {
        // Pets already mining are left out; fighting pets still appear and are refused when the
        // start button is pressed.
        foreach (var item in Single<CAccountData>.Instance.m_PetDataDic)
        {
            if (GameGlobal.BitIsOn(item.Value.uiState, (ushort)ePetState.ePS_Mining))
                continue;

            AddPetItem(item.Key);
        }

        PetGrid.repositionNow = true;
    }

    void clearPetList()
    {
        PetMiningItem[] items = PetGrid.GetComponentsInChildren<PetMiningItem>();
        foreach( var i in items )
        {
            // DestroyImmediate removes the items at once, so a list rebuilt in the same frame does
            // not find them as children.
            GameObject.DestroyImmediate(i.gameObject);
        }
    }

    void AddPetItem(ushort petID)
    {
        GameObject go = (GameObject)GameObject.Instantiate(PetItemBarPrefab);
        go.transform.parent = PetGrid.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // The object is named after the pet ID.
        go.name = petID.ToString();

        go.GetComponent<PetMiningItem>().InitUI(petID);
    }

    void onClickSelectTime(int n)
    {
        selectTime = (eFamHours)n;
        selectWindow.SetActive(false);

        //转到宠物列表
        selectPetRoot.SetActive(true);
        showPetList();
    }

    /// <summary>
    /// true shows the site list with the duration group; false shows the select window with the
    /// gold and material buttons and hides the duration group.
    /// </summary>
    public void showFirst(bool isfirst = true)
    {
        selectWindow.SetActive(!isfirst);
        miningRoot.SetActive(isfirst);
        showChild(!isfirst);
    }

    /// <summary>
    /// The type buttons and the duration group are always shown opposite each other, which makes
    /// type, then duration, two steps.
    /// </summary>
    public void showChild(bool isChild = true)
    {
        selectTimeRoot.SetActive(!isChild);
        btnGold.SetActive(isChild);
        btnDrug.SetActive(isChild);
    }

    void create()
    {
        for (int i = 0, len = Single<GameConfig>.Instance.m_famList.Count; i < len; ++i)
        {
            GameObject go = (GameObject)GameObject.Instantiate(prefab);
            go.transform.parent = grid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // The row index goes to the entry as a ushort, for use as its site index.
            go.GetComponent<MiningItemInfo>().initData( Single<GameConfig>.Instance.m_famList[i],(ushort)i );

            #region go
            UITexture tur = MGUtility.GetCompt<UITexture>(go, "DoorTur");

            m_listUITur.Add(tur);
            m_listDoorId.Add(Single<GameConfig>.Instance.m_famList[i].usSceneID);
            m_dicDoorUIObj[Single<GameConfig>.Instance.m_famList[i].usSceneID] = go;
            #endregion

            goDic.Add(Single<GameConfig>.Instance.m_famList[i].usSceneID, go);
        }

        grid.repositionNow = true;
    }

    public void RefreshPlayerInfo()
    {
        if (HomeWindow.Instance != null)
            HomeWindow.Instance.RefreshPlayerInfo();
    }

    /// <summary>
    /// The value t is passed to every entry that has a pet mining.
    /// </summary>
    internal void updateItem(uint t)
    {

        foreach (var item in Single<CAccountData>.Instance.m_MinesMap)
        {
            if (!goDic.ContainsKey(item.Key))
            {
                LogMgr.Log("no find sceneID:"+item.Key, LogType.Log);
                // Skips, so an unknown site or a mine with no pet does not stop updates for
                // later entries.
                continue;
            }
            if (item.Value.usPetID == 0)
            {
                continue;
            }

            //挖宠物进行中
            goDic[item.Key].GetComponent<MiningItemInfo>().changeState(item.Value, t);
        }
    }

    /// <summary>
    /// Entries whose scene ID is no longer in m_MinesMap go back to their idle state.
    /// </summary>
    public void ResetMiningItem()
    {
        MiningItemInfo[] infos = grid.GetComponentsInChildren<MiningItemInfo>();
        foreach( var info in infos )
        {
            if( !Single<CAccountData>.Instance.m_MinesMap.ContainsKey(info.getSceneID()) )
            {
                info.resetState();
            }
        }
    }

}
