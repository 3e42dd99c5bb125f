/*
 * Keeps the client-side state of the timed world boss activity in a lazily created singleton and
 * shows it in the activity window. LimitActivityManage holds the boss level, HP, buy and fight
 * flags, the damage ranking and the bought attribute bonuses. Setting the level, HP or active type
 * writes straight into LimitActivityWindow's labels, so those setters read the window's static
 * Instance, which the window assigns in Awake. When the window is enabled it subscribes NoftUI to
 * the global event handler and opens the demon panel if the current activity is Demon. Later
 * events whose first argument is "demon" refresh that panel while the window is active.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Xml;
using System;

public class LimitActivityManage
{
    #region
    static LimitActivityManage instance = null;
    /// <summary>
    /// Created on first read and kept from then on; nothing shown resets it.
    /// </summary>
    public static LimitActivityManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LimitActivityManage();
            }
            return instance;
        }
    }
    #endregion

    private LimitActivity _currentActivity;
    private byte _demonLevel;
    private System.UInt32 _demonHp;
    private bool _isBuyBuffer;
    private bool _isStartFight;

    /// <summary>
    /// One page of damage ranking rows; DemonWindow.CleanData clears it and CreatorHurtRank turns
    /// each entry into a row numbered from the requested start rank.
    /// </summary>
    public System.Collections.Generic.List<SMsgS2CRobbedInfo> HurtRankData = new List<SMsgS2CRobbedInfo>();
    /// <summary>
    /// Attribute bonuses from bought encouragement, keyed by attribute id; DemonWindow.AddBuffer
    /// replaces it with a copy of a config entry and RefurbishUI clears it when the current round's
    /// flag bit is off.
    /// </summary>
    public System.Collections.Generic.Dictionary<byte, CSkillConfig.CAttributeChange> AddAttrBuffer = new System.Collections.Generic.Dictionary<byte, CSkillConfig.CAttributeChange>();
    /// <summary>
    /// Starts closed, so DemonWindow shows no start or buy buttons until SetActiveTime sets another
    /// state.
    /// </summary>
    private DemonType _demonActiveType = DemonType.DemonClose;

    public LimitActivity CurrentActivity
    {
        get { return _currentActivity; }
        set
        {
            _currentActivity = value;
        }
    }

    public System.Byte DemonLevel
    {
        get { return _demonLevel; }
        set
        {
            _demonLevel = value;
                // The window's Instance is read here without a null test, so this setter is only
                // to be used after the window's Awake has run.
                LimitActivityWindow.Instance._bossLevelLabel.text = _demonLevel + "级";
        }
    }

    public System.UInt32 DemonHp
    {
        get { return _demonHp; }
        set 
        { 
            _demonHp = value;
            // HP is unsigned, so the test matches only zero; a dead boss closes the activity
            // through the DemonActiveType setter.
            if (LimitActivityWindow.Instance != null && Instance.DemonHp <= 0)
            {
                Instance.DemonActiveType = DemonType.DemonClose;
            }
        }
    }

    /// <summary>
    /// Returns the index of the first challenge tier whose m_usLower is above bossLevel, or -1 when
    /// the config is missing or bossLevel is not below any tier; e.g. lowers 5, 10, 20 and
    /// bossLevel 7 give 1.
    /// </summary>
    public int GetBossLevelID(int bossLevel)
    {
        int j = 0;
        if (Single<GameConfig>.Instance.m_worldBoss == null)
        {
            return -1;
        }
        List<CChallengeData> data = Single<GameConfig>.Instance.m_worldBoss.m_challengeDataList;
        if (data == null)
        {
            return -1;
        }
        for (int i = 0; i < data.Count; i++)
        {
            if (bossLevel < data[i].m_usLower)
            {
                j = i;
                return j;
            }
        }
        return -1;
    }

    public bool IsBuyBuffer
    {
        get { return _isBuyBuffer; }
        set { _isBuyBuffer = value; }
    }

    public bool IsStartFight
    {
        get { return _isStartFight; }
        set { _isStartFight = value; }
    }

    public DemonType DemonActiveType
    {
        get { return _demonActiveType; }
        set
        {
            // Only Start and Ready rewrite the label; Close leaves the previous text in place.
            _demonActiveType = value;
            if (LimitActivityWindow.Instance != null && LimitActivityWindow.Instance._bossActiveLabel != null)
            {
                if (_demonActiveType == DemonType.DemonStart)
                    LimitActivityWindow.Instance._bossActiveLabel.text = "活动进行中";
                else if (_demonActiveType == DemonType.DemonReady)
                    LimitActivityWindow.Instance._bossActiveLabel.text = "活动即将开始";
            }
        }
    }
}
/// <summary>
/// Hosts DemonWindow; its static Instance is what LimitActivityManage's setters write into.
/// </summary>
public class LimitActivityWindow : BaseWindow
{
    public static LimitActivityWindow Instance = null;
    public GameObject _closeBtn;
    public GameObject _myServerBtn;
    public GameObject _allServerBtn;
    public GameObject _demonActivityBtn;
    public UILabel _bossActiveLabel;
    public UILabel _bossLevelLabel;
    public GameObject _isOver;
    public DemonWindow _demonWindow;

    void Awake()
    {
        // Set before base.Awake so the manager's setters can reach the labels; the demon panel
        // stays hidden until Init or NoftUI shows it.
        Instance = this;
        base.Awake(false);
        _demonWindow.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if(HomeWindow.Instance != null)
            HomeWindow.Instance.InitMaskUI(-1);
        // Paired with the removal in OnDisable, so each enable adds one subscription and each
        // disable removes it.
        EventManage.Instance.EventHandler += NoftUI;
        Init(LimitActivityManage.Instance.CurrentActivity);
        BtnEvent();
        
    }

    private void BtnEvent()
    {
        // Swaps the sprites of _isOver and the close button by name before the click handlers are
        // bound.
        IConManager.Instance.ChangeSpt("boss_bg6", ref _isOver);
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);

        // Closing destroys the ranking rows first, then hides the window, whose OnDisable drops
        // the event subscription.
        UIEventListener.Get(_closeBtn).onClick = delegate(GameObject go)
        {
            _demonWindow.CleanData();
             this.gameObject.SetActive(false);     
        };

        // The two server tabs only show or hide the demon activity button; neither reloads data.
        UIEventListener.Get(_myServerBtn).onClick = delegate(GameObject go)
        {
            _demonActivityBtn.SetActive(true);
        };

        UIEventListener.Get(_allServerBtn).onClick = delegate(GameObject go)
        {
            _demonActivityBtn.SetActive(false);
        };

        UIEventListener.Get(_demonActivityBtn).onClick = delegate(GameObject go)
        {
            Init(LimitActivity.Demon);
        };
    } 
    /// <summary>
    /// Any activity other than Demon hides the demon panel.
    /// </summary>
    private void Init(LimitActivity type)
    {
        switch (type)
        {
            case LimitActivity.Demon:
                NoftUI("demon");
                break;

            default:
                _demonWindow.gameObject.SetActive(false);
                break;
        }
    }

    public void NoftUI(params object[] args)
    {
        // Events raised while the window is inactive are dropped; args must hold at least one
        // element, and only the string "demon" has an effect.
        if (Instance == null || this.gameObject.activeSelf == false)
            return;
        string typeName = args[0].ToString();
        switch (typeName)
        {
            case "demon":
                _demonWindow.gameObject.SetActive(true);
                _demonWindow.SetInfo();
                break;
        }
    }

    void OnDisable()
    {
        EventManage.Instance.EventHandler -= NoftUI;
    }
}
