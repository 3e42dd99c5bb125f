/*
 * Keeps one shared manager that creates UI windows from Resources under a popup root object and
 * tracks the shown windows in a linked list used as a stack, with Last as the top. Setting UIState
 * looks the state up in uiMap to get a resource name, and AddWindowUI either loads that prefab or
 * reactivates the existing child. It then moves the window to the end of the list through addLast,
 * which raises panel depths so the new window draws above the previous one and moves the UI mask
 * onto it. InitUI must run first: it fills uiMap, sets the popup root and opens the world-of-war
 * window. Other methods pop windows off the end to return to an earlier screen, destroy cached
 * windows, and build localized text from numeric ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 界面管理器;
/// </summary>
public class CUIManager
{
    /// <summary>
    /// Every caller reaches the manager through this property, which returns
    /// Single&lt;CUIManager&gt;.Instance.
    /// </summary>
    public static CUIManager Instance { get { return Single<CUIManager>.Instance; } }
    public const ushort PetCrystalId = 101;
    public const ushort LegionConsumeGold = 1000;
    public const ushort LegionConsumeGem = 1000;

    public string selectString;
    public CItem selectItem;

    public ushort selectMapId;//选择的地图Id
    /// <summary>
    /// Only the UIState setter writes this field, and it copies the old value into cacheUIState
    /// first.
    /// </summary>
    private eUIState m_UIState;

    public GameObject m_GamePopupUI;       //弹出式窗口父物体;

    public List<SItemCountInfo> RewardArray;//奖励物品列表;

    public ushort[] LocalRewardArray;

    public ushort m_SelectItemId;

    public GameObject cachePlayerObj;   //缓存玩家模型;

    public GameObject cachePetObj;      //缓存宠物模型;

    /// <summary>
    /// Holds the resource names of windows that AddWindowUI created. DesortyUI destroys children by
    /// these names and then empties the list. It is created in Init, so it is null until Init has
    /// run.
    /// </summary>
    private List<string> PopupUIList;   //缓存的界面UI;

    public uint uiEvaluate;             //战斗评价

    public float cacheExpVal;           //战斗获得的经验

    public List<SMsgEmail> mailData;    //邮件数据;

    /// <summary>
    /// 上一个的UI界面的最大深度值;
    /// </summary>
    public int m_Lastdepth;
    /// <summary>
    /// 新UI界面应该设置的深度值;
    /// </summary>
    public int m_depth = 50;
    /// <summary>
    /// 发包返回成功标志;
    /// </summary>
    public bool m_isSendSuccess = true;

    public bool m_isFirstLogin = true;

    public List<int> m_listLockId = new List<int>();


    //*********************************宠物学习魔法************************
    public CAttrPair[] m_magicEquipNowAtt = new CAttrPair[5];        //装备，现在属性
    public CAttrPair[] m_magicEquipNextAtt = new CAttrPair[5];       //装备，下一级属性
    public byte[] m_magicLockType = new byte[5];                      //当前魔法封印栏属性类型
    public Dictionary<ushort, byte[]> m_dicMagicLock = new Dictionary<ushort, byte[]>();
    //**********************************************************************

    /// <summary>
    /// 活动，引导红色文字开始结束时间时间属性名
    /// </summary>
    public string[] m_strColor = new string[] { "[FFFFFF]", "[09F900]", "[00B4FF]", "[FF00F8]", "[FEE900]", "[DE0404]" };
    #region//生成UI Name列表
    /*************************生成UI Name列表******************************/
    public Dictionary<string, CLevelLock> UnLock = new Dictionary<string, CLevelLock>();		//等级未开启UI对象

    /// <summary>
    /// Starts with all 32 bits set.
    /// </summary>
    public uint cacheSignFlag = uint.MaxValue;                                             //位标识

    /// <summary>
    /// Maps each state to the name of the prefab and of its child under the popup root. Several
    /// states share one name, such as the win, lose and task-award states, so they resolve to the
    /// same GameObject.
    /// </summary>
    public Dictionary<eUIState, string> uiMap = new Dictionary<eUIState, string>();
    #endregion
    /// <summary>
    /// Stack of shown windows with the top at Last. addLast pushes onto it, the refresh methods pop
    /// from the end, and ShowLastMask walks it backwards from a node.
    /// </summary>
    LinkedList<BaseWindow> linkList = new LinkedList<BaseWindow>();

	/// <summary>
	/// The state that was current before the latest UIState assignment; DesortyLastPopupUI destroys
	/// that window.
	/// </summary>
	public eUIState cacheUIState;
    public uint OpenHomeMenuID;
    public List<byte> btNewTitleList = new List<byte>();
    #region//属性常量
    /// <summary>
    /// Filled on first read of propertyTextArray and reused after that.
    /// </summary>
    private string[] _propertyTextArray;
    #endregion
    /// <summary>
    /// 城内地图相机位置;
    /// </summary>
    public Vector3 cameraPosition;
    /// <summary>
    /// 城内地图相机角度;
    /// </summary>
    public Quaternion cameraRotation;
    public CurState m_curState;
    /// <summary>
    /// boss怪物id;
    /// </summary>
    public uint m_uiBossMonsterId;
    /// <summary>
    /// 活动截图预设;
    /// </summary>
    public GameObject projection;


    /// <summary>
    /// 初始化界面管理器;
    /// </summary>
    /// <param name="CameraObj"></param>
    /// <param name="GamePopupUIObj"></param>
    public void InitUI(Camera CameraObj,GameObject GamePopupUIObj)
    {
        // Stores Camera.main's position and rotation as the in-city camera pose.
        this.cameraPosition = Camera.main.transform.position;
        this.cameraRotation = Camera.main.transform.rotation;
        mailData = new List<SMsgEmail>();
        // Init must run before UIState is assigned, because the setter indexes uiMap.
        Init();

        // The popup root must be set before the UIState assignment below, because AddWindowUI
        // searches its children.
        m_GamePopupUI = GamePopupUIObj;
        UIState = eUIState.eUI_Worldofwar;
    }

    /// <summary>
    /// 重新载入界面;
    /// </summary>
    /// <param name="loader"></param>
    private void OnSceneLoadDone(AsyncLoadScene loader)
    {
        // Reopening a state whose window already exists moves that window back to the top of the
        // stack instead of creating a second copy.
        UIState = eUIState.eUI_Worldofwar;
    }
    /// <summary>
    /// Dictionary.Add throws ArgumentException on a key that is already present, so Init can run
    /// only once per instance. The capacity given to PopupUIList matches the number of mapped
    /// states.
    /// </summary>
    public void Init()
    {
        uiMap.Add(eUIState.eUI_VersionCheck, "UI_Version");
        uiMap.Add(eUIState.eUI_Login, "UI_Login");
        uiMap.Add(eUIState.eUI_CreateRole, "UI_RoleSelectWindow");
        uiMap.Add(eUIState.eUI_Home, "UI_Home");
        uiMap.Add(eUIState.eUI_Store, "UI_ShopWindow");
        uiMap.Add(eUIState.eUI_Storehouse, "UI_StorehouseWindow");
        uiMap.Add(eUIState.eUI_Chat, "UI_ChatWindow");
        uiMap.Add(eUIState.eUI_Athletics, "UI_AthleticsWindow");
        uiMap.Add(eUIState.eUI_SkillUp, "UI_SkillWindow");
        uiMap.Add(eUIState.eUI_Package, "UI_PackageWindow");
        uiMap.Add(eUIState.eUI_Game, "UI_GameWindow");
        uiMap.Add(eUIState.eUI_Task, "UI_TaskWindow");
        uiMap.Add(eUIState.eUI_Pet, "UI_PetWindow");
        uiMap.Add(eUIState.eUI_PetInfo, "UI_PetInfoWindow");
        uiMap.Add(eUIState.eUI_BossTower, "UI_BossTowerWindow");
        uiMap.Add(eUIState.eUI_TaskWin, "UI_WinWindow");
        uiMap.Add(eUIState.eUI_TaskLose, "UI_LoseWindow");
        uiMap.Add(eUIState.eUI_Lottery, "UI_LotteryWindow");
        uiMap.Add(eUIState.eUI_AthleticsWin, "UI_WinWindow");
        uiMap.Add(eUIState.eUI_AthleticsLose, "UI_LoseWindow");
        uiMap.Add(eUIState.eUI_TaskAwardView, "UI_TaskAwardWindow");
        uiMap.Add(eUIState.eUI_ChestAwardView, "UI_TaskAwardWindow");
        uiMap.Add(eUIState.eUI_BossTowerWin, "UI_WinWindow");
        uiMap.Add(eUIState.eUI_BossTowerLose, "UI_LoseWindow");
        uiMap.Add(eUIState.eUI_PlayerInfo, "UI_PlayerInfo");
        uiMap.Add(eUIState.eUI_Sweeping, "UI_SweepingWindow");
        uiMap.Add(eUIState.eUI_PetSummon, "UI_PetSummonWindow");
        uiMap.Add(eUIState.eUI_PetUpgrade, "UI_PetUpgradeWindow");
        uiMap.Add(eUIState.eUI_PetStarUp, "UI_PetStarUpWindow");
        uiMap.Add(eUIState.eUI_Friend, "UI_FriendWindow");
        uiMap.Add(eUIState.eUI_Mail, "UI_MailWindow");
        uiMap.Add(eUIState.eUI_PetMap, "UI_PetMapWindow");
        uiMap.Add(eUIState.eUI_DarkPortal, "UI_DarkPortalWindow");
        uiMap.Add(eUIState.eUI_Pay, "UI_PayWindow");
        uiMap.Add(eUIState.eUI_Mining, "UI_MiningWindow");
        uiMap.Add(eUIState.eUI_Fashion, "UI_FashionWindow");
        uiMap.Add(eUIState.eUI_PetLockInfo, "UI_PetLockWindow");
        uiMap.Add(eUIState.eUI_NickName, "UI_NickNameWindow");
        uiMap.Add(eUIState.eUI_Ranking, "UI_RankingWindow");
        uiMap.Add(eUIState.eUI_ArmyGroupView, "UI_ArmyGroupWindow");
        uiMap.Add(eUIState.eUI_MyArmyGroup, "UI_MyArmyGroupWindow");
        uiMap.Add(eUIState.eUI_FallenNestInfo, "UI_FallenNestInfoWindow");
        uiMap.Add(eUIState.eUI_GoldLand, "UI_GoldNationWindow");
        uiMap.Add(eUIState.eUI_Topup, "UI_TopupWindow");
        uiMap.Add(eUIState.eUI_PlayerModel, "UI_PlayerModel");
        uiMap.Add(eUIState.eUI_Message, "UI_MessageWindow");
        uiMap.Add(eUIState.eUI_Guide, "UI_Guide");
        uiMap.Add(eUIState.eUI_PlayerLevelUP, "UI_PlayerLevelUP");
        uiMap.Add(eUIState.eUI_RewardActivity, "UI_RewardActivity");
        uiMap.Add(eUIState.eUI_FirstGift, "UI_FirstGift");
        uiMap.Add(eUIState.eUI_LayoutGuild, "UI_GuildWindow");
        uiMap.Add(eUIState.eUI_LayoutLastDayBattle, "LayoutLastDayBattle");
        uiMap.Add(eUIState.eUI_RuneGroove, "UI_RuneGrooveWindow");
        uiMap.Add(eUIState.eUI_Worldofwar, "UI_Worldofwar");
        uiMap.Add(eUIState.eUI_Expedition, "UI_Expedition");
        uiMap.Add(eUIState.eUI_TeamerInfo, "UI_TeamerInfo");
        uiMap.Add(eUIState.eUI_LimitLottery, "UI_LimitLotteryWindow");
        uiMap.Add(eUIState.eUI_Advance, "UI_Advance");
        uiMap.Add(eUIState.eUI_MaterialOrigin, "UI_MaterialOrigin");
        uiMap.Add(eUIState.eUI_Book, "UI_BookWindow");
        uiMap.Add(eUIState.eUI_YZSweep, "UI_YZSweepingWindow");
        uiMap.Add(eUIState.eUI_Energy, "UI_Energy");
        uiMap.Add(eUIState.eUI_GodLocality, "UI_GodLocality");
        uiMap.Add(eUIState.eUI_Artifact, "UI_ArtifactWindow");
        uiMap.Add(eUIState.eUI_Capacity, "UI_CapacityWindow");
        uiMap.Add(eUIState.eUI_Pitfall, "UI_PitfallWindow");
        uiMap.Add(eUIState.eUI_MagicEctype, "UI_MagicEctypeWindow");
        uiMap.Add(eUIState.eUI_Gold, "UI_GoldWindow");
        uiMap.Add(eUIState.eUI_OneBtnTips, "UI_OneBtnTipsWindow");
        uiMap.Add(eUIState.eUI_LimitActivity, "UI_LimitActivityWindow");
        uiMap.Add(eUIState.eUI_City, "UI_City");
        uiMap.Add(eUIState.eUI_MagicArray, "UI_MagicArrayWindow");
        uiMap.Add(eUIState.eUI_AbattoirWindow, "UI_AbattoirWindow");

        uiMap.Add(eUIState.eUI_Wing, "UI_WingWindow");
        uiMap.Add(eUIState.eUI_Forge, "UI_ForgeWindow");
        uiMap.Add(eUIState.eUI_SkyCity, "UI_SkyCityWindow");
        uiMap.Add(eUIState.eUI_Blood, "UI_TendonAndVessel");
        uiMap.Add(eUIState.eUI_Chapter, "UI_MapWindow");
        uiMap.Add(eUIState.eUI_ChangeCard, "UI_ChangeCardWindow");
        uiMap.Add(eUIState.eUI_Languag, "UI_Languag");
        uiMap.Add(eUIState.eUI_Equip, "UI_Back"); //装备窗口
        uiMap.Add(eUIState.eUI_Role, "UI_RoleWindow");
        uiMap.Add(eUIState.eUI_PetLvItem, "PetLvUp");
        uiMap.Add(eUIState.eUI_PetGoBattle, "PetGoBattle");
        PopupUIList = new List<string>(uiMap.Count);
    }
    /// <summary>
    /// The getter returns the current state. Assigning a value also opens the mapped window, so it
    /// is not a plain field write.
    /// </summary>
    public eUIState UIState
    {
        get { return m_UIState; }
        set
        {
            cacheUIState = m_UIState;
            m_UIState = value;
            // A state missing from uiMap throws KeyNotFoundException here, after m_UIState and
            // cacheUIState have already changed.
            AddWindowUI(uiMap[value]);
        }
    }

    /// <summary>
    /// 根据名称打开UI窗口
    /// </summary>
    /// <param name="ResourceName"></param>
    private void AddWindowUI(string ResourceName)
    {
        // Transform.Find matches a direct child by name. Windows are renamed to their resource
        // name when created, so this lookup finds a window that was loaded earlier.
        Transform tra = m_GamePopupUI.transform.Find(ResourceName);
        if (tra == null)
        {
            // The Contains check keeps each name once, so DesortyUI destroys each window name a
            // single time.
            if (!PopupUIList.Contains(ResourceName))
            {
                PopupUIList.Add(ResourceName);
            }
            GameObject window = GameGlobal.InstanceGameObject(Resources.Load(ResourceName));
            window.transform.parent = m_GamePopupUI.transform;
            window.transform.localScale = Vector3.one;
            window.transform.localPosition = Vector3.zero;
            window.name = ResourceName;
            // The prefab root must carry a BaseWindow with a baseNode and a UIPanel, because
            // addLast reads the UIPanel's depth.
            addLast(window.GetComponent<BaseWindow>().baseNode);

        }
        else
        {
            // LinkedList.Find returns the first node whose Value equals this window. Removing it
            // first is needed because AddLast throws when a node already belongs to a list, and it
            // keeps one entry per window.
            LinkedListNode<BaseWindow> ll = getValue(tra.GetComponent<BaseWindow>().baseNode);
            if (ll != null)
            {
                remove(ll);
            }
            tra.gameObject.SetActive(true);
            // addLast raises m_depth again, so a reopened window gets a higher depth than every
            // window pushed before it.
            addLast(tra.GetComponent<BaseWindow>().baseNode);
        }
    }
    /// <summary>
    /// 添加弹出式UI系统；
    /// </summary>
    /// <param name="ResourceName"></param>
    public GameObject AddPopupUI(string ResourceName)
    {
        // Creates a new instance on every call without checking for an existing child. The window
        // is not recorded in linkList or PopupUIList, so stack order, masks and depths stay
        // unchanged.
        GameObject window = GameGlobal.InstanceGameObject(Resources.Load(ResourceName));
        window.transform.parent = m_GamePopupUI.transform;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.name = ResourceName;
        return window;
    }

    /// <summary>
    /// States missing from uiMap are ignored. A mapped window that has no child under the root logs
    /// an error. Only the active flag changes, and linkList is left as it is.
    /// </summary>
    public void ActiveUI(eUIState uiState, bool active)
    {
        if (uiMap.ContainsKey(uiState))
        {
            Transform tra = m_GamePopupUI.transform.Find(uiMap[uiState]);
            if (tra == null)
            {
                Debug.LogError(" ActiveUI Not find UI Name: " + uiMap[uiState]);
            }
            else
            {
                tra.gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// 进度条窗口;
    /// </summary>
    /// <param name="isCity"></param>
    public void ShowLoadingWindow(bool isCity)
    {
        // Forwards to the loading window held by GameMain.
        GameMain.Instance.loadingWindow.Show(isCity);
    }

    /// <summary>
    /// Destroys the window of the state that was current before the last UIState change.
    /// </summary>
    public void DesortyLastPopupUI(bool bImmediate)
    {
        DesortyPopupUI(cacheUIState, bImmediate);
    }


    public void DesortyPopupUI(eUIState uiState, bool bImmediate = false)
    {
        // uiMap[uiState] throws for an unmapped state. A window that was never created returns
        // early.
        Transform tra = m_GamePopupUI.transform.Find(uiMap[uiState]);
        if (tra == null)
        {
            return;
        }
        if (bImmediate)
        {
            GameObject.DestroyImmediate(tra.gameObject);
        }
        else
        {
            GameObject.DestroyImmediate(tra.gameObject);
        }
        // The window's node stays in linkList and its name stays in PopupUIList; this method only
        // destroys the object and asks Unity to release unused assets.
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// 删除当前界面;
    /// </summary>
    /// <param name="bImmediate"></param>
    private void DesortyUI(bool bImmediate)
    {
        // Destroys each child named in PopupUIList and then clears the names. Nodes in linkList
        // are not removed here.
        for (int i = 0; i < PopupUIList.Count; i++)
        {
            Transform tra = m_GamePopupUI.transform.Find(PopupUIList[i]);
            if (tra != null)
            {
                GameObject.DestroyImmediate(tra.gameObject);
            }
            else
            {
                continue;
            }
        }
        PopupUIList.Clear();
    }
    /// <summary>
    /// 修改此物体和物体的子物体的Layer，用于相机过滤;
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="layerName"></param>
    public void ChangeGameObjectLayer(GameObject obj, string layerName)
    {
        // GetComponentsInChildren includes obj itself and, by default, skips inactive descendants,
        // so those keep their old layer.
        Transform[] tras = obj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tras.Length; i++)
        {
            tras[i].gameObject.layer = LayerMask.NameToLayer(layerName);
        }
    }

    /// <summary>
    /// Releases the map textures held by IConManager, when it exists, before destroying the cached
    /// windows.
    /// </summary>
    public void ClearCachePopupAssets()
    {
        if (IConManager.Instance != null)
        {
            IConManager.Instance.DestoryMapTexture();
        }
        ClearCachePopupUI();
    }


    /// <summary>
    /// 移除邮件数据;
    /// </summary>
    /// <param name="uiEmailID"></param>
    public void RemoveEmail(uint uiEmailID)
    {
        for (int i = 0; i < mailData.Count; i++)
        {
            if (mailData[i].uiEmailID == uiEmailID)
            {
                mailData.Remove(mailData[i]);
            }
        }
    }
    /// <summary>
    /// 清除缓存的UI;
    /// </summary>

    public void ClearCachePopupUI()
    {
        // DesortyUI may already have destroyed objects that are still in the list. Unity's
        // overloaded equality makes a destroyed object compare equal to null, so the checks below
        // skip them.
        DesortyUI(true);
        for (LinkedListNode<BaseWindow> ll = linkList.Last; ll != null; ll = ll.Previous)
        {
            if (ll.Value != null && ll.Value.gameObject != null)
            {
                GameObject.DestroyImmediate(ll.Value.gameObject);
            }
        }
        // The list is emptied after the walk, so no node refers to a destroyed window afterwards.
        linkList.Clear();
        Resources.UnloadUnusedAssets();
        // Asks Unity to unload assets no longer referenced by the destroyed windows, then forces a
        // managed collection.
        System.GC.Collect();
    }

    /// <summary>
    /// 文本处理，多个文本替换;
    /// </summary>
    /// <returns></returns>
    public string localText(ushort textId, uint s, string s1, string s2)
    {
        // Each overload looks up a template by the decimal text of textId, for example 101 becomes
        // key "101", and fills the template's {0}, {1} and later slots. string.Format throws
        // FormatException when the template references more slots than the arguments supply.
        return string.Format(Language.Get(textId.ToString()), s, s1, s2);
    }
    public string localText(ushort textId, string[] parsms)
    {
        // A string[] binds to the params object[] of string.Format, so element 0 fills {0},
        // element 1 fills {1}, and so on.
        return string.Format(Language.Get(textId.ToString()), parsms);
    }

    public string localText(ushort textId, string parsms)
    {
        return string.Format(Language.Get(textId.ToString()), parsms);
    }

    public string localText(ushort textId, int parsms)
    {
        return string.Format(Language.Get(textId.ToString()), parsms);
    }
    /// <summary>
    /// 文本处理，多个文本替换;
    /// </summary>
    /// <returns></returns>
    public string localText(ushort textId, uint parsms)
    {
        return string.Format(Language.Get(textId.ToString()), parsms);
    }
    public string localText(ushort textId)
    {
        return Language.Get(textId.ToString());
    }

    public string localText(ushort textId, int param1, int param2)
    {
        return string.Format(Language.Get(textId.ToString()), param1, param2);
    }
    public string localText(ushort textId, uint param1, uint param2)
    {
        return string.Format(Language.Get(textId.ToString()), param1, param2);
    }
    public string localText(ushort textId, uint param1, uint param2, uint param3, uint param4)
    {
        return string.Format(Language.Get(textId.ToString()), param1, param2, param3, param4);
    }

    public string[] propertyTextArray
    {
        get
        {
            // Built once, so the texts come from the Language table at first access. Callers index
            // by position: there are 36 entries, and index 24 is the literal "XP" rather than a
            // lookup.
            if (_propertyTextArray == null)
            {
                _propertyTextArray = new string[]
                {
                    Language.Get("20085"),
                    Language.Get("20086"),
                    Language.Get("20087"),
                    Language.Get("20088"),
                    Language.Get("20089"),
                    Language.Get("20090"),
                    Language.Get("20091"),
                    Language.Get("20092"),
                    Language.Get("20093"),
                    Language.Get("20094"),
                    Language.Get("20095"),
                    Language.Get("20096"),
                    Language.Get("20001"),
                    Language.Get("20097"),
                    Language.Get("20098"),
                    Language.Get("20099"),
                    Language.Get("20100"),
                    Language.Get("20101"),
                    Language.Get("20102"),
                    Language.Get("20103"),
                    Language.Get("20104"),
                    Language.Get("20105"),
                    Language.Get("20106"),
                    Language.Get("20107"),
                    "XP",
                    Language.Get("20108"),
                    Language.Get("20109"),
                    Language.Get("20110"),
                    Language.Get("20111"),
                    Language.Get("20112"),
                    Language.Get("20113"),
                    Language.Get("21075"),
                    Language.Get("21076"),
                    Language.Get("21077"),
                    Language.Get("21078"),
                    Language.Get("21079")
                };
            }
            return _propertyTextArray;
        }
    }
    /// <summary>
    /// 根据UI界面的深度;所有子UI子物体的深度排序;解决层级渲染的问题
    /// </summary>
    /// <param name="obj"></param>
    private void SetChildrenPanelDepth(GameObject obj)
    {
        // Walks every descendant recursively and shifts each UIPanel's depth by the same amount
        // the root moved. This keeps the window's inner order while lifting the whole window.
        // Example: root moved from 10 to 100, giving an offset of 90, so a child at 12 becomes
        // 102.
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            GameObject childObj = obj.transform.GetChild(i).gameObject;
            UIPanel panel = childObj.GetComponent<UIPanel>();
            //当子物体不为空的时候;
            if (panel != null)
            {
                // With an automatic render queue and sortingOrder 0, depth alone decides draw
                // order.
                panel.renderQueue = UIPanel.RenderQueue.Automatic;
                panel.sortingOrder = 0;
                // lastDepth 原来的深度 这次的深度和差值相加;
                panel.depth = (m_depth - m_Lastdepth) + panel.depth;
            }
            SetChildrenPanelDepth(childObj);
        }
    }
    /// <summary>
    /// 链表尾部增加;
    /// </summary>
    /// <param name="node"></param>
    public void addLast(LinkedListNode<BaseWindow> node)
    {
        // UI_MessageWindow keeps its own depth and does not raise m_depth. Every other window is
        // placed 50 above the previous top value. Example: the first push from the initial 50 sets
        // the root to 100. No shown code lowers m_depth, so depths keep growing with each push.
        if (node.Value.name != "UI_MessageWindow")
        {
            m_depth += 50;
            m_Lastdepth = node.Value.gameObject.GetComponent<UIPanel>().depth;
            node.Value.gameObject.GetComponent<UIPanel>().depth = m_depth;
            node.Value.gameObject.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
            SetChildrenPanelDepth(node.Value.gameObject);
        }

        // The mask is hidden on the window that currently owns it and then shown on the nearest
        // isChange window at or below the new top. A new window without isChange leaves the mask
        // on an earlier window.
        ShowLastMask(linkList.Last, false);
        linkList.AddLast(node);
        ShowLastMask(linkList.Last, true);
    }
    /// <summary>
    /// 显示上一个界面的Mask;
    /// </summary>
    public void ShowLastUIMask()
    {
        // Pops the top entry without touching its GameObject. RemoveLast throws
        // InvalidOperationException on an empty list.
        linkList.RemoveLast();
        ShowLastMask(linkList.Last, true);
    }
    /// <summary>
    /// 显示上一个界面的Mask;
    /// </summary>
    /// <param name="node"></param>
    public bool ShowLastMask(LinkedListNode<BaseWindow> node, bool isShow)
    {
        // Recurses toward the head until it reaches a window with isChange and toggles only that
        // one mask. It returns false when no such window exists.
        if (node == null)
            return false;

        if (node.Value.isChange)
        {
            node.Value.ShowUIMask(isShow);
            return true;
        }
        else
        {
            return ShowLastMask(node.Previous, isShow);
        }
    }
    /// <summary>
    /// 返回node所存储的值;
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public LinkedListNode<BaseWindow> getValue(LinkedListNode<BaseWindow> node)
    {
        // Contains and Find each scan the list. The node returned is the list's own node for that
        // window, which may be a different object from the node passed in. The result is null when
        // the window is absent.
        if (linkList.Contains(node.Value))
        {
            LinkedListNode<BaseWindow> ll = linkList.Find(node.Value);
            return ll;
        }
        return null;
    }
    /// <summary>
    /// 移除LinkedListNode;
    /// </summary>
    /// <param name="node"></param>
    public void remove(LinkedListNode<BaseWindow> node)
    {
        // LinkedList.Remove(node) throws when the node belongs to another list or to none.
        linkList.Remove(node);
    }

    /// <summary>
    /// 销毁node;
    /// </summary>
    public void destroyNode() 
    {
        // Destroys the top window and pops it, with no mask update. An empty list makes Last null
        // and throws.
        GameObject.DestroyImmediate(linkList.Last.Value.gameObject);
        linkList.Remove(linkList.Last);
    }

    /// <param name="isShow"></param>
    public void setActive(bool isShow)
    {
        // Changes visibility of the top window only; the stack itself is unchanged.
        linkList.Last.Value.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 刷新战斗引导界面;
    /// </summary>
    public void refreshClosePlayLevelUp()
    {
        //关闭是从链表中移除 去除循环比较条件，控制生命周期，避免出现空指针的情况
        while (linkList.Last != null && linkList.Last.Value != null  && linkList.Last.Value.name != "UI_Home")
        {
            // Pops every window above UI_Home. Windows with these two names are destroyed; the
            // others are only deactivated, so AddWindowUI can reuse them later.
            if (linkList.Last.Value.name == "UI_BackpackWindow" || linkList.Last.Value.name == "UI_ChapterWindow")
            {
                GameObject.DestroyImmediate(linkList.Last.Value.gameObject);
            }
            else
            {
                if (linkList.Last.Value.gameObject != null)
                {
                    linkList.Last.Value.gameObject.SetActive(false);
                }
            }

            // If UI_Home is not in the stack, this loop empties the list and then stops.
            linkList.Remove(linkList.Last);
        }

        // HomeWindow.Instance can be null, so it is checked before hiding ActionLockRoot.
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.ActionLockRoot.gameObject.SetActive(false);
        }
    }

    public void RefreshCount()
    {
        // Walks PopupUIList from the newest name backwards. It skips names whose child is missing
        // or inactive and calls RefreshCount on the BaseWindow of the others it visits.
        for (int i = PopupUIList.Count - 1; i > 0; i--)
		{
            Transform child = m_GamePopupUI.transform.Find(PopupUIList[i]);
            if (child == null) 
			{
				continue;
			}
            if (!child.gameObject.activeSelf) 
			{
				continue;
			}
            child.GetComponent<BaseWindow>().RefreshCount();
		}
    }


    public void refreshBaseWindow() 
    {
        // Hides and pops the windows with these names from the top until another window is on top,
        // then refreshes that window. The list must hold at least one window with a name outside
        // this set, or Last becomes null and throws.
        while (linkList.Last.Value.name == "UI_MessageWindow" || linkList.Last.Value.name == "UI_TopupWindow"
            || linkList.Last.Value.name == "UI_MapWindow" || linkList.Last.Value.name == "UI_SweepingWindow"
            || linkList.Last.Value.name == "UI_PlayerLevelUP" || linkList.Last.Value.name == "UI_PayWindow" || linkList.Last.Value.name == "UI_PetCombatWindow" || linkList.Last.Value.name == "UI_TaskAwardWindow" || linkList.Last.Value.name == "UI_Advance")
        {
            linkList.Last.Value.gameObject.SetActive(false);
            linkList.Remove(linkList.Last);
        }
     
        linkList.Last.Value.refresh();
    }


    public void refreshBaseFormPetWindow()
    {
        // Same unwinding as refreshBaseWindow, with the storehouse and shop windows added and
        // UI_Advance left out. It also stops when the top node's Value is null.
        while (linkList.Last.Value != null && (linkList.Last.Value.name == "UI_MessageWindow" || linkList.Last.Value.name == "UI_TopupWindow"
            || linkList.Last.Value.name == "UI_MapWindow" || linkList.Last.Value.name == "UI_SweepingWindow"
            || linkList.Last.Value.name == "UI_StorehouseWindow" || linkList.Last.Value.name == "UI_ShopWindow"
            || linkList.Last.Value.name == "UI_PlayerLevelUP" || linkList.Last.Value.name == "UI_PayWindow" || linkList.Last.Value.name == "UI_PetCombatWindow" || linkList.Last.Value.name == "UI_TaskAwardWindow"))
        {
            linkList.Last.Value.gameObject.SetActive(false);
            linkList.Remove(linkList.Last);
        }

        linkList.Last.Value.refresh();
    }

    public BaseWindow GetCanCombatWindow()
    {
        // Searches from the top down and returns the window nearest the top whose name is in this
        // set. It returns null when none is in the stack.
        for (LinkedListNode<BaseWindow> ll = linkList.Last; ll != null; ll = ll.Previous)
		{
            if (ll.Value.name == "UI_MapWindow" ||
                ll.Value.name == "UI_PetMapWindow" ||
                ll.Value.name == "UI_BossTowerWindow" ||
                ll.Value.name == "LayoutLastDayBattle" ||
                ll.Value.name == "UI_FallenNestInfoWindow" ||
                ll.Value.name == "UI_DarkPortalWindow" ||
                ll.Value.name == "UI_AthleticsWindow" ||
                ll.Value.name == "UI_Expedition" ||
                ll.Value.name == "UI_TeamerInfo" )
            {
                return ll.Value;
            }	
		}
        return null;
    }

    public void refreshBaseWindowFromBuy()
    {
        // Does nothing unless the pet window exists and is active. It then pops message, top-up
        // and pet-summon windows from the top and refreshes whichever window is left there, so the
        // stack must contain some other window.
        if (PetWindow.Instance != null && PetWindow.Instance.gameObject.activeSelf)
        {
            while (linkList.Last.Value.name == "UI_MessageWindow" || linkList.Last.Value.name == "UI_TopupWindow" ||
                linkList.Last.Value.name == "UI_PetSummonWindow")
            {
                linkList.Last.Value.gameObject.SetActive(false);
                linkList.Remove(linkList.Last);
            }

            linkList.Last.Value.refresh();
        }
    }
        /// <summary>
    /// 清除所有LinkedList
    /// </summary>
    public void ClearLinked()
    {
        // Hides each non-null window from front to back. The nodes stay in linkList, so stack
        // order is kept for later reactivation.
        for (LinkedListNode<BaseWindow> ll = linkList.First; ll != null; ll = ll.Next)
        {
            if (ll.Value != null)
            {
                ll.Value.gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// 截图工具;
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <param name="type"></param>
    /// <param name="SceneID"></param>
    /// <param name="modelID"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public GameObject ShowProjection(Transform parent, Vector3 pos, string type, ushort SceneID, ushort modelID, Action<GameObject> action)
    {
        // The prefab is loaded once and cached in projection; each call instantiates a new copy.
        if (projection == null)
        {
            projection = Resources.Load<GameObject>("Projection/UI_Projection");
        }
        GameObject obj = GameObject.Instantiate(projection) as GameObject;
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        // The parent must have a UIPanel. The copy is set 10 depth units above the parent so it
        // draws over the parent's panel.
        obj.GetComponent<UIPanel>().depth = parent.gameObject.GetComponent<UIPanel>().depth + 10;
        obj.GetComponent<UIProjection>().ImportFromXML(SceneID, pos, type, modelID, action);
        return obj;
    }

    public GameObject GetLastObj()
    {
        // Returns the top window's GameObject, or null when the stack is empty or its top entry is
        // null.
        if (linkList != null && linkList.Last != null && linkList.Last.Value != null)
        {
            return linkList.Last.Value.gameObject;
        }
        return null;
    }
}
