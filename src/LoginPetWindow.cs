/*
 * Shows one pet reward per sign-in day. It reads a CLoginPetInfo entry, works out which pet to
 * show, and fills in the stars, level, combat value, description and attribute cells. The pet
 * model is drawn through a camera into a texture. SetButtonState turns the account's sign bitmask
 * and first-login time into one of three states, and OnBtnCallClick uses that state to either send
 * a sign request or open the pet screen. SetUI must run before Update's countdown or RefreshItem,
 * because both read m_LoginPetInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoginPetWindow : BaseWindow
{
    public static LoginPetWindow Instance;

    private CLoginPetInfo m_LoginPetInfo = null;
    public CPetInfo m_PetInfo;

    private GameObject m_TemplateAttribute;//模板
    private GameObject m_TemplatePet;

    /// <summary>
    /// Rotation direction while an arrow button is held: 1 for right, -1 for left, 0 once released.
    /// Update turns the model every frame while this is non-zero.
    /// </summary>
    private int m_isPress;//长按


    #region state && countdown ( call button's text )
    private enum State
    {
        CanCall,
        CanNotCall,
        AlreadyCall
    }
    /// <summary>
    /// Only SetButtonState writes this, so the call button acts on the state from the last refresh,
    /// not the current time.
    /// </summary>
    private State m_State;
    /// <summary>
    /// Created through MGUtility.SetCountdown only for a day-1 entry that cannot be called yet.
    /// Update returns early while it is null.
    /// </summary>
    private CCalculagraph m_CountDown;//call button's text count down
    /// <summary>
    /// Starts true. When Update sees the countdown stopped, it calls SetButtonState once and clears
    /// this flag; the next countdown tick sets it again.
    /// </summary>
    private bool m_bResetState = true;//refresh button's text after count down is over
    #endregion

    #region children
    private GameObject m_btnClose = null;
    private UIScrollView m_svPet;
    private UIGrid m_gridPet;
    private UISprite[] m_spStarArray;
    private UILabel m_lbPetName;
    private UILabel m_lbPetLevel;
    private UISprite m_spElement;
    private UILabel m_lbFightAbility;
    private UILabel m_lbTime;
    private UISprite m_spBtnCall;
    private UILabel m_lbBtnCall;
    private GameObject m_goTurnLeft;
    private GameObject m_goTurnRight;
    private UILabel m_lbDes;
    private UIGrid m_gridAttribute;

    private Camera m_Camera;
    private UITexture m_trCameraView;
    private RenderTexture m_petTexture;
    GameObject m_PetObj = null;
    #endregion
    private float m_DefaultSpeed = 2f;
    private List<LoginPetItem> m_PetObjList = new List<LoginPetItem>();
    private List<PetAttributeInfo> m_AttributeObjList = new List<PetAttributeInfo>();
    /// <summary>
    /// Cleared when a model load starts and set in LoadDoneCallBack. The close button does nothing
    /// while it is false.
    /// </summary>
    public bool m_bLoadFinish = false;//适应 模型加载间隔 导致点击事件

    void Awake()
    {
        base.Awake(false);
        Instance = this;

        m_btnClose = MGUtility.GetObj(gameObject, "btn_Close");
        IConManager.Instance.ChangeSpt("return", ref m_btnClose);

        m_svPet = MGUtility.GetCompt<UIScrollView>(gameObject, "ScrollView_Pet");
        m_gridPet = MGUtility.GetCompt<UIGrid>(gameObject, "ScrollView_Pet/UIStretchX/Grid_Pet");
        m_spStarArray = MGUtility.GetObj(gameObject, "UIStretchX/Middle/StarArray").transform.GetComponentsInChildren<UISprite>(true);
        m_lbPetName = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/lb_PetName");
        m_lbPetLevel = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/lb_PetLevel");
        m_spElement = MGUtility.GetCompt<UISprite>(gameObject, "UIStretchX/Middle/sp_Element");
        m_lbFightAbility = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/lb_FightAbility");
        m_lbTime = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/lb_Time");
        m_spBtnCall = MGUtility.GetCompt<UISprite>(gameObject, "UIStretchX/Middle/sp_BtnCall");
        m_lbBtnCall = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Middle/sp_BtnCall/lb_BtnCall");
        m_goTurnLeft = MGUtility.GetObj(gameObject, "UIStretchX/Middle/sp_BtnTurnLeft");
        m_goTurnRight = MGUtility.GetObj(gameObject, "UIStretchX/Middle/sp_BtnTurnRight");
        m_lbDes = MGUtility.GetCompt<UILabel>(gameObject, "UIStretchX/Right/sp_DesBG/lb_Des");
        m_gridAttribute = MGUtility.GetCompt<UIGrid>(gameObject, "UIStretchX/Right/Grid_Attribute");
        m_Camera = MGUtility.GetCompt<Camera>(gameObject, "UIStretchX/Middle/Camera");
        m_trCameraView = MGUtility.GetCompt<UITexture>(gameObject, "UIStretchX/Middle/CameraView");
        // The camera renders into the returned texture, which m_trCameraView displays; OnDestroy
        // destroys that texture.
        m_petTexture = MGUtility.SetCameraTexturn(ref m_Camera, ref m_trCameraView);

        UIEventListener.Get(m_btnClose).onClick = OnBtnCloseClick;
        UIEventListener.Get(m_goTurnLeft).onPress = OnTurnLeftBtnPress;
        UIEventListener.Get(m_goTurnRight).onPress = OnTurnRightBtnPress;
        UIEventListener.Get(m_trCameraView.gameObject).onDrag = OnPetModel_Drag;
        UIEventListener.Get(m_trCameraView.gameObject).onClick = PlayerPetAnimation;
        UIEventListener.Get(m_spBtnCall.gameObject).onClick = OnBtnCallClick;

    }

    void OnEnable()
    {
        // Every enable opens on entry 1. If that entry is missing, the controls keep whatever they
        // last showed.
        CLoginPetInfo loginTemp = Single<GameConfig>.Instance.GetLoginPetInfo(1);

        if (loginTemp == null) return;
        SetUI(loginTemp);
    }

    public void SetUI(CLoginPetInfo info)
    {
        m_LoginPetInfo = info;
        // Must run first, because every line below reads m_PetInfo.
        SetPetInfo();
        CItem cItem = Single<GameConfig>.Instance.GetItemInfo(m_PetInfo.usPetID);
        // With no item config, this returns before the stars, button state, attributes, cells and
        // model are refreshed.
        if (cItem == null) return;
        for (int i = 0; i < m_spStarArray.Length; i++)
        {
            // Stars below the quality get "star0" and the rest get "star1". For example, quality 3
            // with five sprites gives three star0 and two star1.
            m_spStarArray[i].spriteName = i < m_PetInfo.btQuality ? "star0" : "star1";
        }
        m_lbPetName.text = m_PetInfo.strPetName;
        m_lbPetLevel.text = string.Format("LV.{0}", PetLevel());
        m_lbFightAbility.text = Single<CPetsManager>.Instance.GetPetCambatValue(m_PetInfo.usPetID, PetLevel()).ToString();
        m_lbDes.text = cItem.sIntroduction;

        SetButtonState();
        AttributeUtility.CreateAndSetAttributeCell(m_gridAttribute, Single<CPetsManager>.Instance.GetPetAttribute(m_PetInfo.usPetID, PetLevel()), ref m_AttributeObjList);

        CreatePetCell();
        LoadPetModel(m_PetInfo);
    }
    private void SetPetInfo()
    {
        CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(m_LoginPetInfo.ItemId);
        // With no config for the reward's ItemId, m_PetInfo keeps its previous value.
        if (petInfo == null) return;
        // If the account owns a pet with the same model, that owned pet's config replaces the
        // reward's, so PetLevel finds its level. The first match in dictionary order wins.
        foreach (var item in Single<CAccountData>.Instance.m_PetDataDic)
        {
            CPetInfo result = Single<GameConfig>.Instance.GetPetInfo(item.Key);

            if (result == null)
            {
                continue;
            }

            if (result.usModelID == petInfo.usModelID)
            {
                m_PetInfo = result;
                return;
            }
        }
        m_PetInfo = petInfo;
    }
    public void SetButtonState()
    {
        // The red point is cleared first and shown again only in the two CanCall branches below.
        HomeWindow.Instance.ShowRedPoint(false, m_spBtnCall.gameObject);
        uint petDataMap = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_PetSign);
        // The number of set bits is how many sign rewards have been claimed.
        uint hasCount = GameGlobal.BitOnCount(petDataMap);
        System.DateTime serverStart = Single<CAccountData>.Instance.FirstLoginDateTime;
        System.DateTime start = new System.DateTime(serverStart.Year,serverStart.Month,serverStart.Day,0,0,0);//zero o'clock for the first login days
        // Whole days since midnight of the first-login day, plus one. For example, first login at
        // 15:00 on day D and now 10:00 on D+2 gives TotalDays 2.42, plus 1 is 3.42, cast to 3.
        ushort newDay = (ushort)((GameGlobal.Now - start).TotalDays + 1);
        // Rewards are claimed in order, so entry n is done once n bits are set. For example,
        // btOpenDay 2 with hasCount 3 gives AlreadyCall.
        if (m_LoginPetInfo.btOpenDay <= hasCount)
        {
            m_State = State.AlreadyCall;
        }
        else if (!GameGlobal.BitIsOn(petDataMap, newDay) && (m_LoginPetInfo.btOpenDay == (byte)(hasCount + 1)))
        {
            // Reached only when GameGlobal.BitIsOn reports today's bit unset and this is the next
            // unclaimed entry, for example hasCount 2 and btOpenDay 3. Day 1 also needs
            // uiOnlineTime seconds since the exact first-login time.
            if (m_LoginPetInfo.btOpenDay == 1)
            {
                if ((GameGlobal.Now - Single<CAccountData>.Instance.FirstLoginDateTime).TotalSeconds >= m_LoginPetInfo.uiOnlineTime)
                {
                    m_State = State.CanCall;
					HomeWindow.Instance.ShowRedPoint(true, m_spBtnCall.gameObject);
                }
                else
                {
                    m_State = State.CanNotCall;
                }
            }
            else
            {
                m_State = State.CanCall;
				HomeWindow.Instance.ShowRedPoint(true, m_spBtnCall.gameObject);
                }
        }
        else
        {
            // This covers entries further ahead and the next entry once today's bit is already
            // set.
            m_State = State.CanNotCall;
        }

        switch (m_State)
        {
            case State.CanCall:
                m_lbTime.text = Language.Get("CLICK_TO_CALL");
                m_lbBtnCall.text = Language.Get("CALL");
                m_spBtnCall.spriteName = "anniu03";
                break;
            case State.CanNotCall:
                {
                    if (m_LoginPetInfo.btOpenDay == 1)
                    {
                        // No text is set here. Update writes the running countdown into m_lbTime,
                        // and the button label and sprite keep their previous values.
                        MGUtility.SetCountdown(Single<CAccountData>.Instance.FirstLoginDateTime,m_LoginPetInfo.uiOnlineTime,ref m_CountDown);
                    }
                    else
                    {
                        m_lbTime.text = string.Format(Language.Get("LOGIN_DAYS_TO_CALL"), m_LoginPetInfo.btOpenDay);
                        m_lbBtnCall.text = Language.Get("CALL");
                        m_spBtnCall.spriteName = "anniu8";
                        break;
                    }
                }
                break;
            case State.AlreadyCall:
                m_lbTime.text = Language.Get("TO_PETWINDOW_TO_SET");
                m_lbBtnCall.text = Language.Get("GO_TO");
                m_spBtnCall.spriteName = "anniu07";
                break;
        }
    }

    public void RefreshItem()
    {
        // The cell for open day n is taken to be the nth cell CreatePetCell filled; for example,
        // day 3 uses index 2.
        m_PetObjList[m_LoginPetInfo.btOpenDay - 1].SetState();
    }

    private void CreatePetCell()
    {
        // All cells are hidden first, so pooled cells beyond the current entry count stay hidden.
        foreach (var item in m_PetObjList)
        {
            item.gameObject.SetActive(false);
        }
        int index = 0;
        foreach (var item in Single<GameConfig>.Instance.m_CLoginPetDic)
        {
            index++;
            // Existing cells are reused by position and new ones are cloned only when the pool is
            // short. For example, 7 entries with 5 pooled cells clones two.
            if (index > m_PetObjList.Count)
            {
                GameObject temp = Instantiate(m_TemplatePet) as GameObject;
                MGUtility.Attach(m_gridPet.gameObject, temp);
                m_PetObjList.Add(temp.GetComponent<LoginPetItem>());
            }
            m_PetObjList[index - 1].SetUI(item.Value);
            m_PetObjList[index - 1].gameObject.SetActive(true);
        }
    }

    private void OnBtnCloseClick(GameObject go)
    {
        // Closing is ignored until the model load has finished.
        if (!Instance.m_bLoadFinish) return;
        LevelMusicManager.instance.PlayMusic((int)MusicHUDEvent.OpenButton, false, MusicTag.button);
        // Deactivating triggers OnDisable, which destroys the loaded model.
        gameObject.SetActive(false);
    }

    private void OnBtnCallClick(GameObject go)
    {
        LevelMusicManager.instance.PlayMusic((int)MusicHUDEvent.MenuButton, false, MusicTag.button);
        switch (m_State)
        {
            case State.AlreadyCall:
                gameObject.SetActive(false);
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Pet;
                break;
            case State.CanCall:
                // The pending pet list is emptied before the sign request is sent.
                Single<CAccountData>.Instance.m_GetPetList.Clear();//clear up data

                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_PET_SIGN);
                msg.PushU8(m_LoginPetInfo.btTaskId);
                // m_State is not changed here, so the button keeps its CanCall look until
                // SetButtonState runs again.
                msg.SendMsgToServer(true, 10f, null);
                break;
            case State.CanNotCall:
                break;
            default:
                break;
        }
    }
    #region local model
    byte PetLevel()
    {
        //the level comes from the account's own pet data, otherwise level 1
        return Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(m_PetInfo.usPetID) ? Single<CAccountData>.Instance.m_PetDataDic[m_PetInfo.usPetID].btLevel : (byte)1;
    }
    void LoadPetModel(CPetInfo pet)
    {
        // Blocks closing until LoadDoneCallBack runs.
        m_bLoadFinish = false;
        if(m_PetObj != null)
        {
            DestroyImmediate(m_PetObj);
        }
        // The size is stored on the loader so the callback can apply it as a uniform scale.
        AsyncLoadGameObject loaderTemp = new AsyncLoadGameObject("H" + pet.usModelID, LoadDoneCallBack);
        loaderTemp.size = pet.fUISize;
        loaderTemp.StartLoading();
    }
    void LoadDoneCallBack(GameObject GmObj, AsyncLoadGameObject loader)
    {
        GameMain.Instance.OnChangeModelLayer(GmObj, "UIPlayer");
        // Placement comes from m_PetInfo, not from the argument; SetUI passes m_PetInfo, so the
        // two match.
        GmObj.transform.position = m_PetInfo.vecUIPos;
        GmObj.transform.localEulerAngles = m_PetInfo.vecUIRotation;
        GmObj.transform.localScale = Vector3.one * loader.size;
        m_PetObj = GmObj;
        m_PetObj.name = GmObj.name;
        m_bLoadFinish = true;
    }

    public void OnPetModel_Drag(GameObject obj, Vector2 delta)
    {
        if (m_PetObj == null)
        {
            return;
        }
        // Yaw changes by -1.5 degrees per unit of horizontal drag. For example, a 10-unit drag to
        // the right turns the model -15 degrees.
        m_PetObj.transform.localRotation *= Quaternion.Euler(0, -0.5f * delta.x * 3, 0);
    }
    void OnTurnRightBtnPress(GameObject go, bool isPress)
    {
        if (isPress)
        {
            m_isPress = 1;
        }
        else
        {
            m_isPress = 0;
        }
    }

    void OnTurnLeftBtnPress(GameObject go, bool isPress)
    {
        if (isPress)
        {
            m_isPress = -1;//long pressed
        }
        else
        {
            m_isPress = 0;
        }
    }
    void Update()
    {
        if (m_isPress != 0)
        {
            // A held button fakes a drag of m_DefaultSpeed times the direction, which is ±2 and
            // gives ∓3 degrees per frame. The speed therefore depends on frame rate.
            OnPetModel_Drag(null, new Vector2(m_DefaultSpeed * m_isPress, 0));
        }

        // The held-button rotation above still runs when there is no countdown.
        if (m_CountDown == null) return;
        if (m_LoginPetInfo.btOpenDay == 1)
        {
            if (m_CountDown.RUN)
            {
                // The label is rewritten only on frames where the countdown's Update returns true.
                if (m_CountDown.Update())
                {
                    m_lbTime.text = m_CountDown.FormatTime();
                    m_bResetState = true;
                }
            }
            else if (m_bResetState)
            {
                // Cleared before the call so the button state is re-evaluated only once after the
                // countdown ends. That call then finds the online time reached.
                m_bResetState = false;
                SetButtonState();
            }
        }
    }

    void OnDisable()
    {
        if (m_PetObj != null)
        {
            // OnEnable reloads the model through SetUI when the window opens again.
            DestroyImmediate(m_PetObj);
        }
    }
    #endregion

    public void PlayerPetAnimation(GameObject obj)
    {
        if (m_PetObj == null)
            return;
        // Plays "Attack1" once, with "Idle" queued to follow it.
        m_PetObj.animation.Play("Attack1");
        m_PetObj.animation.PlayQueued("Idle");
    }

    void OnDestroy()
    {
        // Releases the render texture created in Awake.
        DestroyImmediate(m_petTexture);
        UIEventListener.Get(m_btnClose).onClick = null;
        UIEventListener.Get(m_goTurnLeft).onPress = null;
        UIEventListener.Get(m_goTurnRight).onPress = null;
        UIEventListener.Get(m_trCameraView.gameObject).onDrag = null;
        UIEventListener.Get(m_trCameraView.gameObject).onClick = null;
        UIEventListener.Get(m_spBtnCall.gameObject).onClick = null;

        // Destroys pooled pet cells and attribute cells so the lists hold no destroyed objects.
        foreach (var item in m_PetObjList)
        {
            DestroyImmediate(item.gameObject);
        }
        m_PetObjList.Clear();
        foreach (var  item in m_AttributeObjList)
        {
            DestroyImmediate(item.gameObject);
        }
        m_AttributeObjList.Clear();
        m_CountDown = null;
        m_TemplatePet = null;
    }
}
/// <summary>
/// One sign-in reward entry. btTaskId is sent with the sign request, btOpenDay is its position in
/// the claim order, and ItemId selects both the pet config and the item description.
/// </summary>
public class CLoginPetInfo
{
    #region defination
    public byte btTaskId;
    public byte btOpenDay;
    public ushort ItemId;
    /// <summary>
    /// Seconds that must pass after the first-login time before a day-1 entry becomes callable;
    /// other entries ignore it.
    /// </summary>
    public uint uiOnlineTime;
    #endregion
}
