/*
 * Drives the plunder screen, which shows up to three opponent slots, the remaining plunder count
 * and a refresh cooldown. Pressing refresh clears the slots and runs the PlayerFlash coroutine,
 * which cycles random head sprites for about a second, sends the enter-rob request and starts a
 * cooldown held in _refurbishTime and polled in Update. Opponent slots are rebuilt in Init only
 * when the shared event handler delivers "RefurbishTime", while "BuyTimes" just recounts the
 * plunder chances. The handler is attached in OnEnable and detached in OnDisable, which also
 * destroys the slot items.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightLevel : MonoBehaviour
{
    //关闭按钮
    public GameObject _closeBtn;
    //刷新按钮
    public GameObject _refurbishBtn;
    //掠夺按钮
    public GameObject _plunderBtn;
	//预制体
	public GameObject _itmePrefab;

    public GameObject _levelBgPos;
    //玩家背景位置
    public GameObject[] _playerBg;
    public GameObject[] _bannerBg;

    //购买按钮
    public GameObject _buyTimesBtn;
    //刷新时间
    public UILabel _refurbishLabel;

    public UILabel _plunderLabel;
    //VIP掠夺标签
    public UILabel _vipPlunderLabel;

    //提示
    public UILabel _tipsLabel;

    public UILabel[] _noPlayerTips;

    //神兵提示
    public UILabel _godTipsLabel;

    public UILabel _godPowerTipLabel;

    //战力
    public UILabel _combatLabel;

    private ushort _levelId;

    /// <summary>
    /// item显示位置
    /// </summary>
    private List<Vector3> _dotPosList = new List<Vector3>();

    public Transform _itemListRoot;
    private ushort _itemState;

    //章节节点
    private GameObject _levelDot;
    /// <summary>
    /// Cooldown timer for the refresh button; Update sets isCDTime while it runs and clears both
    /// cooldown flags once it stops.
    /// </summary>
    private CCalculagraph _refurbishTime = new CCalculagraph(false);
    private bool _isrefurbishTime = false;
    public ushort LevelID
    {
        get  { return _levelId; }
        set { _levelId = value;}
    }

    private float _waitTime;

    public UISprite[] _randomA;
    /// <summary>
    /// True only while PlayerFlash is animating; it blocks the close and refresh buttons.
    /// </summary>
    private bool isPlay = false;
    private bool isCDTime = false;
    /// <summary>
    /// Sprite names PlayerFlash picks from at random for each of the three flashing heads.
    /// </summary>
    private string[] _name = { "cikehead", "zhanshihead", "qishihead" };
    void Awake()
    {
        BtnEvent();
        for (int i = 0; i < _randomA.Length; i++)
        {
            _randomA[i].atlas = IConManager.Instance.UIAtlas;
            _randomA[i].gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
		// The template is activated so the copies Init instantiates from it start active.
		_itmePrefab.SetActive (true);
        // Subscribed here and removed in OnDisable, so repeated enables do not stack handlers.
        EventManage.Instance.EventHandler += NoftUI;
        RefurbishCounts();
        _tipsLabel.gameObject.SetActive(true);
        _godTipsLabel.text = string.Empty;
        _levelBgPos.SetActive(false);
        _godPowerTipLabel.gameObject.SetActive(false);
        IConManager.Instance.ChangeSpt("return", ref _closeBtn);
        _combatLabel.text = Language.Get(10986) + Single<CAccountData>.Instance.m_uiBattleValue.ToString();
        // Every slot starts with its no-player tip and banner hidden; Init later decides which
        // tips show.
        for (int i = 0; i < _noPlayerTips.Length; i++)
        {
            _noPlayerTips[i].gameObject.SetActive(false);
            _bannerBg[i].SetActive(false);
        }
    }

    void OnDisable()
    {
        EventManage.Instance.EventHandler -= NoftUI;
        isPlay = false;
        FightLevelItem[] list = _itemListRoot.GetComponentsInChildren<FightLevelItem>(true);
        for (int i = 0; i < list.Length; i++)
        {
            Destroy(list[i].gameObject);
        }
        _dotPosList.Clear();
    }

    /// <summary>
    /// 初始化玩家的头像
    /// </summary>
    private void Init()
    {
        _itemState = PlunderDataManage.Instance._itemStateID;
        // These positions are appended on every Init call and cleared only in OnDisable.
        for (int i = 0; i < _playerBg.Length; i++)
        {
            _dotPosList.Add(_playerBg[i].transform.position);
        }
        ushort temp = 0;
        foreach (PlunderData plunderData in PlunderDataManage.Instance.PlunderDataList)
        {
            // Stops after three entries: temp takes 0, 1 and 2, matching the three slots.
            if (temp > 2)
                break;
            GameObject obj = Instantiate(_itmePrefab) as GameObject;
            obj.transform.parent = _itemListRoot;
            obj.transform.localScale = Vector3.one;
            obj.transform.position = _playerBg[temp].transform.position;
            obj.GetComponent<FightLevelItem>().SetInfo(plunderData, temp);
            _noPlayerTips[temp].gameObject.SetActive(false);
            _playerBg[temp].gameObject.SetActive(true);
            temp++;
        }
        _godPowerTipLabel.gameObject.SetActive(PlunderDataManage.Instance.PlunderDataList.Count > 0);
        CArtifactInfo artifactInfo = Single<GameConfig>.Instance.GetArtifactInfo(Single<CAccountData>.Instance.m_ArtifactId);
        if (artifactInfo != null)
        {
            // A level of 0 is raised to 1, so an unlevelled artifact still shows the power for
            // level 1.
            byte artifactLevel = (byte)Mathf.Max(1, Single<CAccountData>.Instance.GetArtifactLevel(artifactInfo.usID));
            _godPowerTipLabel.text = string.Format(Language.Get(15003), Single<GameConfig>.Instance.GetAccidentPower(artifactLevel));
        }
        // Slots left empty show their no-player tip; for example, with two opponents temp ends at
        // 2 and only slot 2 gets the tip.
        for (int i = temp; i < 3; i++)
        {
            _noPlayerTips[i].gameObject.SetActive(true);
            _playerBg[i].gameObject.SetActive(false);
        }
        RefurbishCounts();
        Single<NoviceGuide>.Instance.Resume();
    }

    void BtnEvent()
    {
        UIEventListener.Get(_closeBtn).onClick = go =>
        {
            if (isPlay)
                return;

            // Closing hides the parent tactic window, and if the player came from the artifact
            // screen and it is not showing, the UI state switches back to it.
            if (null != TacticWindow.Instance)
                TacticWindow.Instance.gameObject.SetActive(false);
            //从神兵过来
            if (Single<CAccountData>.Instance.FromGodWeapon)
            {
                if (ArtifactWindow.Instance == null || !ArtifactWindow.Instance.gameObject.activeInHierarchy)
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Artifact;
            }
        };
        UIEventListener.Get(_buyTimesBtn).onClick = go =>
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Topup;
            if (TopupWindow.Instance != null)
                TopupWindow.Instance.show(eBuyCountType.eBCT_RobCount, 0);
        };
        UIEventListener.Get(_refurbishBtn).onClick = go =>
        {
            // Refresh is ignored while a cooldown or the flash animation is running; these flags
            // are cleared by Update and PlayerFlash.
            if (_isrefurbishTime)
                return;
            if (isPlay)
                return;
            if (isCDTime)
                return;
            Clean();
            _tipsLabel.gameObject.SetActive(false);
            _levelBgPos.SetActive(true);
            for (int i = 0; i < _bannerBg.Length; i++)
            {
                _noPlayerTips[i].gameObject.SetActive(false);
                _bannerBg[i].SetActive(true);
                _playerBg[i].gameObject.SetActive(true);
            }
            _godPowerTipLabel.gameObject.SetActive(false);
            // Stopping by name first keeps at most one PlayerFlash running, since a coroutine
            // started by string can be stopped by the same string.
            StopCoroutine("PlayerFlash");
            StartCoroutine("PlayerFlash");
        };
        UIEventListener.Get(_plunderBtn).onClick = go =>
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            TacticWindow.Instance._fightTaskBox.gameObject.SetActive(true);
        };


    }

    /// <summary>
    /// 刷新次数
    /// </summary>
    private void RefurbishCounts()
    {
        FightChapterData ectypeDate = Single<GameConfig>.Instance.RobFightData;
        if (ectypeDate == null)
        {
            Debug.LogError("RobFightData == null");
            return;
        }
        byte buyCount = 0;
        // A missing purchase entry is stored as 0, so the lookup that follows always finds a key.
        if (!Single<CAccountData>.Instance.m_BuyCountMap.ContainsKey((byte)eBuyCountType.eBCT_RobCount))
        {
            Single<CAccountData>.Instance.m_BuyCountMap[(byte)eBuyCountType.eBCT_RobCount] = 0;
        }
        buyCount = Single<CAccountData>.Instance.m_BuyCountMap[(byte)eBuyCountType.eBCT_RobCount];
        //已经掠夺的次数
        byte usedCount = Single<CAccountData>.Instance.GetEctypePlayCount(14001, false);
        //剩余次数
        uint lastCounts = (uint)(ectypeDate.PlunderNumber - usedCount + buyCount);
        //vip掠夺
        _vipPlunderLabel.text = Language.Get("20332") + lastCounts + "/" + ectypeDate.PlunderNumber;
        // At zero remaining only the buy button shows; otherwise only the refresh button shows.
        _buyTimesBtn.SetActive(lastCounts == 0);
        _refurbishBtn.SetActive(lastCounts != 0);
    }

    //清除
    void Clean()
    {
        // Passing true includes inactive items, so hidden slot items are destroyed as well.
        FightLevelItem[] list = _itemListRoot.GetComponentsInChildren<FightLevelItem>(true);
        for (int i = 0; i < list.Length; i++)
        {
            Destroy(list[i].gameObject);
        }
    }
    //cd
    void RefurbishTime()
    {
        _itemState = PlunderDataManage.Instance._itemStateID;

        // Uses the tactic window's current page with _levelId; on a null result it logs both
        // values and leaves the timer untouched.
        FightChapterData data = Single<GameConfig>.Instance.GetArtifactLootingData(TacticWindow.Instance._fight.Page, _levelId);
        if (data == null)
        {
            Debug.Log("DATA == NULL !! page =" + TacticWindow.Instance._fight.Page + "! levelID = " + _levelId);
            return;
        }
        // A missing cooldown entry is stored as 0 before it is read.
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_RobCDTime))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_RobCDTime] = 0;
        }
        uint CACHE_TIME = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_RobCDTime];
        System.DateTime d = GameGlobal.ConvertDateTime(CACHE_TIME);
        // The cooldown gets the seconds left until the time the stored value converts to, or 0
        // once that time has passed.
        if (d > GameGlobal.Now)
        {
            uint a = (uint)(d - GameGlobal.Now).TotalSeconds;
            _refurbishTime.SetTime(a);
        }
        else
        {
            _refurbishTime.SetTime(0);
        }
    }

    public void NoftUI(params object[] args)
    {
        // Only "RefurbishTime" and "BuyTimes" change anything; other strings, "RobInfo" included,
        // fall through without effect.
        string str = args[0].ToString();
        switch (str)
        {
            case "RefurbishTime":
                // Old slot items are destroyed before Init instantiates new ones, so the slots are
                // not doubled.
                Clean();
                Init();
                break;
            case "RobInfo":
                break;
            case "BuyTimes":
                RefurbishCounts();
                break;
               
        }
    }

    /// <summary>
    /// 加载预制体
    /// </summary>
    private GameObject LoadPrefab(string path, Transform root)
    {
        GameObject obj = null;
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError("Path is Error :" + path);
            return null;
        }
        obj = Instantiate(Resources.Load(path) as GameObject) as GameObject;
        if (obj == null)
        {
            Debug.LogError("Not Find Obj!!!");
            return null;
        }
        obj.transform.parent = root;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }
    /// <summary>
    /// 获取章节位置
    /// </summary>
    /// <param name="chapterID"></param>
    /// <returns></returns>
    private Vector3 GetPosition(int chapterID)
    {
        // The array starts with _levelBgPos's own transform, so a chapterID of 1 gives the local
        // position of its first descendant.
        Transform[] temp = _levelBgPos.GetComponentsInChildren<Transform>();
        return temp[chapterID].localPosition;
    }
    void Update()
    {
        if (_refurbishTime != null)
        {
            // While the timer runs, the label shows the formatted time each time its Update call
            // returns true. Once the timer stops, both cooldown flags are cleared and the label is
            // emptied.
            if (_refurbishTime.RUN)
            {
                if (_refurbishTime.Update())
                {
                    isCDTime = true;
                    _refurbishLabel.text = Language.Get("20333") + _refurbishTime.FormatTimeMS();
                }
            }
            else
            {
                isCDTime = false;
                _refurbishLabel.text = string.Empty;
                _isrefurbishTime = false;
            }
        }
    }

    private System.Collections.IEnumerator PlayerFlash() 
    {
        // Set at once so refresh stays blocked until Update sees the timer stop after it is
        // restarted below.
        isCDTime = true;
        isPlay = true;
        _godTipsLabel.text = string.Empty;
        for (int i = 0; i < _randomA.Length;i++)
        {
            _randomA[i].gameObject.SetActive(true);
        }
        float _time = 0;
        int[] ramd = new int[3];
        // Adding 0.2 per pass, with a 0.2 s wait each time, gives about five sprite changes over
        // roughly one second.
        while (_time < 1)
        {
            _time += 0.2f;
            for (int i = 0; i < 3; i++)
            {
                // Range with int bounds excludes the upper one, so the index runs 0 to 2 for the
                // three names.
                ramd[i] = UnityEngine.Random.Range(0, _name.Length);
                _randomA[i].spriteName = _name[ramd[i]];
            }
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < _randomA.Length; i++)
        {
            _randomA[i].gameObject.SetActive(false);
        }
        CMsgPacket Packet = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_ENTER_ROB);
        Packet.SendMsgToServer(true, 10, null);
		CArtifactInfo info = Single<GameConfig>.Instance.GetArtifactInfo(Single<CAccountData>.Instance.m_ArtifactId);
		if (info != null)
		{
			byte lv = Single<CAccountData>.Instance.GetArtifactLevel(info.usID);
            // At the artifact's maximum level the tip names only the artifact; otherwise it also
            // states the energy still needed.
            if (Single<ArtifactUtility>.Instance.MaxLevel(info))
            {
                _godTipsLabel.text = string.Format(Language.Get(10889), StringX.GetStringX(info.strName));
			}
            else
            {
                _godTipsLabel.text = string.Format(Language.Get(10890), StringX.GetStringX(info.strName), Single<ArtifactUtility>.Instance.GetNeedEnergy(info));
			}
		}
        // Starts the post-refresh cooldown of 10; RefurbishTime passes seconds to the same
        // SetTime.
        _refurbishTime.SetTime(10);
        isPlay = false;
        yield return 0;
    }
 
}
