/*
 * Runs the expedition team screen: three friend slots on the left, with slot 0 always the player,
 * and one enemy slot per member of the current scene's enemy team on the right. SetIndex stores
 * the scene and calls sendMessage. That either rebuilds the enemies from cached team data or
 * clears the cache and asks the server. InitData marks the scene as shown and builds both sides.
 * Invited friends are kept by position in m_dicInviteFriends, and position p is drawn in slot p+1;
 * each slot's close button removes its friend through DeletrFriendDataInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamInfoWindow : BaseWindow {

    //--------------好友信息窗口的属性及对象-------
    public static TeamInfoWindow Instance;
    public GameObject _breakBtn;    //撤出出征编队按钮
    public GameObject _friendBtn;    //邀请好友按钮
    public GameObject _battleBtn;	//出征开始按钮
    public UILabel _titleLabel;	//当前区域信息显示
    //好友编队列表和敌人编队列表的显示位置
    public Transform _enemyItemList;
    public Transform _friendItemList;
	private uint _count = 0;    //记录添加的好友数量
    /// <summary>
    /// Next position an invited friend is stored at; CreateFriend fills the slot for this position.
    /// </summary>
    private uint _pos = 0;  //记录存入左三数据字典位置
    public ushort curSceneID = 0;    //记录当前打开区域的ID值
    public Dictionary<uint, uint> m_dicInviteFriends = new Dictionary<uint, uint>();	//记录邀请的好友<位置，id>

    public Dictionary<uint, uint> m_dicMyFriends = new Dictionary<uint, uint>();	//记录邀请总好友<charID，acountID>

    private Dictionary<uint, GameObject> _friendSlot = new Dictionary<uint, GameObject>();	//储存添加好友item按钮
    private Dictionary<uint, GameObject> _enemySlot = new Dictionary<uint, GameObject>();   //储存添加敌人的item按钮

    private List<GameObject> addFriend = new List<GameObject>();

    const string CHILD_UI_BASE_PATH = "UI/Template/TemplateChildUIBase";
    const int CHALLENGE_NUM = 3;
    private const string ADD_FRIEND_ITEM_PATH = @"UI/Template/HeroSlotItem";

    void Awake()
    {
        Instance = this;
        base.Awake(false);
        BtnEvent();
    }

    /// <summary>
    /// 设置初始化当前区域信息
    /// </summary>
    /// <param name="sceneID"></param>
    public void SetIndex(ushort sceneID, string name)
    {
        curSceneID = sceneID;
        Single<GameConfig>.Instance.AddExpeditionLevel(sceneID,false);
        Init();
		ExpeditionWindow.Instance.SetScrollPos (ExpeditionWindow.Instance._scrollRoot.localPosition);
        _titleLabel.text = StringX.GetStringX(name);
    }

    //按钮绑定事件，撤出并返回部队回城，出征开始，邀请好友
    public void BtnEvent()
    {
        UIEventListener.Get(_breakBtn).onClick = delegate(GameObject go) {
        	LevelMusicManager.instance.PlayMusic (1, false, MusicTag.button);
            this.gameObject.SetActive(false);
        };

        UIEventListener.Get(_friendBtn).onClick = delegate(GameObject go) {
        	LevelMusicManager.instance.PlayMusic (0, false, MusicTag.button);
        	// Invites are allowed only while fewer than two are recorded, matching the two slots
        	// after the player's.
        	if(Instance.m_dicInviteFriends.Count < 2)
            ShowUI();
        };

        UIEventListener.Get(_battleBtn).onClick = delegate(GameObject go) {
        	LevelMusicManager.instance.PlayMusic (0, false, MusicTag.button);
            OnStartGameButtonEvent(null);
        };
    }

    public override void OnStartGameButtonEvent(GameObject go)
    {
        //添加好友数据
        SMsgC2SStartExpedition msgC2SStartExpedition = new SMsgC2SStartExpedition(curSceneID, m_dicMyFriends, 14);
    }

    /// <summary>
	/// 初始化存储数据
    /// </summary>
    private void Init()
    {
        sendMessage();
    }
    public void InitData()
    {
        Single<GameConfig>.Instance.m_showEnemyDic[curSceneID] = true;
        CreateItems();
    }

    void OnEnable()
    {
        // Each enable discards the old slots and all invite state, then builds three slots at x
        // -400 with y 100, 0 and -100. Only the first is filled, with the player.
        for (int i = 0; i < this.addFriend.Count; i++)
        {
            Destroy(Instance.addFriend[i]);

        }
        Instance.addFriend.Clear();

        Instance.m_dicInviteFriends.Clear();
        Instance.m_dicMyFriends.Clear();
        Instance._friendSlot.Clear();
        Instance._pos = 0;
        for (int i = 0; i < CHALLENGE_NUM; ++i)
        {
            GameObject slot = Instantiate((GameObject)Resources.Load(ADD_FRIEND_ITEM_PATH)) as GameObject;
            slot.transform.parent = _friendItemList;
            slot.transform.localScale = Vector3.one;
            slot.transform.localPosition = new Vector3(-400f, 100 - 100 * i, 0);
            Instance.addFriend.Add(slot);
            if (i == 0)
            {
                HeroInfoItem hero = slot.GetComponent<HeroInfoItem>();
                hero.SetInfoMy();
            }
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void sendMessage()
    {
        //不置空将会出现已通过区域敌人编队还未刷新
        if (Single<GameConfig>.Instance.GetExpeditionLevel(curSceneID))
        {
            CreateEnemy();
            return;
        }

        // Cached enemy teams are cleared before this scene's team is requested with extra value 14
        // and the scene ID.
        Single<GameConfig>.Instance.m_ExpeditionEnemyTreamDic.Clear();
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ENTER_EXPEDITION_MENU);
        msg.SetMsgExtra(14);
        msg.PushU16(curSceneID);
        msg.SendMsgToServer();
    }

    public void CreateItems()
    {
        CreateEnemy();

        CreateFriend();
        
    }
    /// <summary>
    /// 测试增加敌方编队信息
    /// </summary>
    /// 
    public void CreateEnemy()
    {
        // Old enemy slots are destroyed first, so a second call redraws instead of stacking; with
        // no team data or an empty team this side stays empty.
        foreach (GameObject old in _enemySlot.Values)
        {
            Destroy(old);
        }
        _enemySlot.Clear();

		if(Single<GameConfig>.Instance.GetExpeditionTeamData(curSceneID) == null)//地图数据删除了
		{
			return;
		}
		
        if (Single<GameConfig>.Instance.GetExpeditionTeamData(curSceneID).Count <= 0)
        {
            return;
        }

        for (int i = 0; i < Single<GameConfig>.Instance.GetExpeditionTeamData(curSceneID).Count; i++)
        {
            GameObject slot = Instantiate((GameObject)Resources.Load(ADD_FRIEND_ITEM_PATH)) as GameObject;
            slot.transform.parent = Instance._enemyItemList;
            slot.transform.localScale = Vector3.one;
            // Member i goes to x 200, y 100 - 100*i, giving 100, 0 and -100 for the first three.
            slot.transform.localPosition = new Vector3(200f, 100 - 100 * i, 0);

            if (_enemySlot.ContainsKey((uint)i))
            {
                Destroy(_enemySlot[(uint)i]);
                _enemySlot.Remove((uint)i);
            }

            _enemySlot.Add((uint)i, slot);
            HeroInfoItem enemy = slot.GetComponent<HeroInfoItem>();
            enemy.SetInfo(Single<GameConfig>.Instance.GetExpeditionTeamData(curSceneID)[i]);
            
        }
        
    }

    /// <summary>
    /// 创建友军编队Item
    /// </summary>
    private void CreateFriend()
    {
        // Draws only the friend at the current _pos, into addFriend[_pos + 1], since index 0 is
        // the player; _pos 1 fills the third slot.
        if (!Instance.m_dicInviteFriends.ContainsKey(Instance._pos))
        {
            return;
        }

        HeroInfoItem hero = Instance.addFriend[(int)Instance._pos+1].GetComponent<HeroInfoItem>();
        hero.SetInfo(Instance.m_dicInviteFriends[Instance._pos], Instance._pos);
    }

    /// <summary>
	/// 存储创建好友信息
    /// </summary>
    public void AddFriendDataInfo(SMsgS2CFriendTip data)
    {
        // A position already taken is not overwritten, but that slot is redrawn and _pos still
        // advances.
        if (!Instance.m_dicInviteFriends.ContainsKey(Instance._pos))
        {
            Instance.m_dicInviteFriends.Add(Instance._pos,data.Tip.uiCharID);
			Instance.m_dicMyFriends.Add(data.Info.uiCharID,data.Info.uiAccountID);	//待CallBack参数用
        }

        CreateFriend();

        // First invite: stored at 0, drawn in slot 1, and _pos becomes 1; the second is stored at
        // 1 and drawn in slot 2.
        Instance._pos++;
    }

    /// <summary>
	/// 取消编队情况的好友信息
    /// </summary>
    public void DeletrFriendDataInfo(uint k)
    {
        Instance.m_dicInviteFriends.Remove(k);

        // Pointing _pos at the freed position makes the next invite fill it. For example, with
        // invites at 0 and 1, removing 0 sets _pos to 0, and the next invite lands in slot 1.
        // CreateFriend draws nothing here because k has just been removed.
        Instance._pos = k;
        if (Instance.m_dicInviteFriends.Count == 0)
        {
            Instance._pos = 0;
        }

        CreateFriend();
    }

    public void AddEnemyDataInfo(List<CArenaMember> data)
    {
        // Stored per scene in GameConfig, where CreateEnemy reads it through
        // GetExpeditionTeamData.
        Single<GameConfig>.Instance.AddExpeditionTeamData(curSceneID, data);
    }

    /// <summary>
    /// 显示好友窗口
    /// </summary>
    public void ShowUI()
    {
        GameObject go = Instantiate(Resources.Load(CHILD_UI_BASE_PATH)) as GameObject;
        MGUtility.Attach(this.gameObject, go);
        MGUtility.AddDepth(this.gameObject, go, 50);
        TemplateChildUIBase script = go.GetComponent<TemplateChildUIBase>();
        script.ShowGuildChildUI(ChildType.InviteFriend);
    }
}
