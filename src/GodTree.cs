/*
 * Drives the god tree panel. On enable it resolves the tree config for the account's tree level
 * into GameConfig.m_GodTreeData, which the other methods read. It then loads the tree model, fills
 * the labels and bars, and subscribes NoftUI so that "Time" and "Exp" events refresh the view. Two
 * countdowns run in Update: _awardTime counts down to harvest and, when it stops, sets _isBtnType,
 * which enables the tree button and blocks both grow buttons. _restTime counts the free speed-up
 * cooldown and gates the free grow button through _isRestTiem. The button handlers only send
 * requests; results come back through NoftUI.
 */
using UnityEngine;

public class GodTree : MonoBehaviour
{
    private GodTreeData _godTreeData;
    public GameObject _closeBtn;
    public GameObject _growBtn;
    public GameObject _diamGrowBtn;
    public GameObject _treeBtn;
    public GameObject _barEffect;
    public GameObject _treeEffect;
    public UILabel _treeLevel;
    public UILabel _growUpLevel;
    public UILabel _awardTimeLabel;
    public UILabel _restTimeLabel;
    public UILabel _priceLabel;
    public UILabel _barLabel;
    public UILabel _freeTimeTips;
    public UILabel _diamondTimeTips;
    public UISprite _bar;
    public UISprite _awardBar;
    public GodAwardBox _godAwardBox;
    /// <summary>
    /// True once the harvest countdown has stopped. The tree button works only while it is true,
    /// and the grow buttons only while it is false. Update clears it on each countdown tick.
    /// </summary>
    private bool _isBtnType;
    /// <summary>
    /// Set true by Update once the rest countdown is no longer running, and set false on each of
    /// its ticks. The free grow button requires true.
    /// </summary>
    private bool _isRestTiem;
    /// <summary>
    /// Model id that NoftUI compares with the config's TreeModelID to decide whether to call
    /// LoadModel again.
    /// </summary>
    private ushort _modelID;
    private GameObject _godTreeModel;
    /// <summary>
    /// loadOver increments this; when it reaches usLoadTotalCount while HomeWindow is active, the
    /// home buttons are opened.
    /// </summary>
    public ushort usLoadCount;
    public ushort usLoadTotalCount;
    private CCalculagraph _restTime = new CCalculagraph();
    public CCalculagraph _awardTime = new CCalculagraph();

    /// <summary>
    /// Seconds since Update last called RefurbishTime. It starts at 4, above the 1-second
    /// threshold, so the first countdown tick resyncs straight away.
    /// </summary>
    private float _awardRefurbishTime = 4;

    /// <summary>
    /// The panel starts hidden. Unity calls OnEnable, where the setup happens, each time it is
    /// shown.
    /// </summary>
    void Awake() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The order matters: handlers and the event subscription come first, then the config lookup
    /// that every later step reads. If the config is missing, it returns after subscribing but
    /// before loading the model or filling labels.
    /// </summary>
    void OnEnable()  {
        this.BtnEvent();

	
        EventManage.Instance.EventHandler += NoftUI;
		
        Single<GameConfig>.Instance.m_GodTreeData = Single<GameConfig>.Instance.GetGodTreeData (Single<CAccountData>.Instance.m_ucTreeLevel);
        if(Single<GameConfig>.Instance.m_GodTreeData == null)
        {
            Debug.LogError("m_GodTreeData == NULL ! " + Single<CAccountData>.Instance.m_ucTreeLevel);
            return;
        }
        this._modelID = Single<GameConfig>.Instance.m_GodTreeData.TreeModelID;
        this.LoadModel(_modelID);
        this.SetInfo(0);

        // Both tips are passed through GetHourTime, which divides by 3600, so a stored 7200 shows
        // as 2.
        this._freeTimeTips.text = string.Format( Single<CUIManager>.Instance.localText(2243), GetHourTime(Single<GameConfig>.Instance.m_GodTreeData.FreeReduceHours) );
        this._diamondTimeTips.text = string.Format(Single<CUIManager>.Instance.localText(2243), GetHourTime(Single<GameConfig>.Instance.m_GodTreeData.DiamondReduceHours));

        this.OnClickShowAward();
    }

    /// <summary>
    /// The harvest time is read from m_TotalCountMap under eACT_TreePlantTime, which is created as
    /// 0 if missing, then converted to a date. If it is in the future, the bar fills as 1 −
    /// remaining/RewordTime: with RewordTime 3600 and 900 s left, that is 0.75. The effects and
    /// tree button are hidden and the countdown starts. Otherwise the effects and button show and
    /// the countdown is set to 0, which Update treats as ready.
    /// </summary>
    private void RefurbishTime(ushort level) {
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TreePlantTime))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreePlantTime] = 0;
        }
        uint value = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreePlantTime];
        
        System.DateTime time = GameGlobal.ConvertDateTime(value);
        if (time > GameGlobal.Now)
        {
            uint st = (uint)(time - GameGlobal.Now).TotalSeconds;
            this._awardBar.fillAmount = 1f - (st + 0f) / (Single<GameConfig>.Instance.GetGodTreeData(level).RewordTime + 0f);
            this._barEffect.SetActive(false);
            this._treeBtn.SetActive(false);
            this._treeEffect.SetActive(false);
            this._awardTime.SetTime(st);
        }
        else
        {
            this._barEffect.SetActive(true);
            this._treeEffect.SetActive(true);
            this._treeBtn.SetActive(true);
            this._awardTime.SetTime(0f);
        }
    }


    /// <summary>
    /// Unsubscribes from EventManage and destroys the loaded model, so a later OnEnable starts from
    /// a clean subscription and reloads the model.
    /// </summary>
    void OnDisable() {
        EventManage.Instance.EventHandler -= NoftUI;
        if (_godTreeModel != null) {
            Object.Destroy(_godTreeModel);
        }
    }




    /// <summary>
    /// Converts a count of seconds to hours, for example 5400 → 1.5.
    /// </summary>
    private float GetHourTime(uint count) {
        float hoursecond = 0;
        float tempsecond = count / 60f;
        hoursecond = tempsecond / 60f;
        return hoursecond;
    }

    /// <summary>
    /// Handlers are assigned with "=", so each OnEnable replaces them instead of stacking
    /// duplicates.
    /// </summary>
    private void BtnEvent() {
        UIEventListener.Get(this._closeBtn).onClick = delegate(GameObject go) {
            LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
            this.gameObject.SetActive(false);
            TacticWindow.Instance.SetEffect(true);
        };
        // The free speed-up is allowed only while harvest is not ready, the free cooldown is
        // clear, and free uses remain. The request carries no payload; the server decides the
        // result.
        UIEventListener.Get(this._growBtn).onClick = delegate(GameObject go) {
			if(_isBtnType){
				return;
			}
            if (!_isRestTiem)
            {
                return;
            }
            // This indexes the map directly, so the eACT_TreeFreeTimes key must already exist.
            // RefurbishInfo and Update create it when it is missing.
            uint times = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFreeTimes];
            uint alltimes = Single<GameConfig>.Instance.m_GodTreeData.FreeTimes;
            if (alltimes - times <= 0)
            {
                return;
            }
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_REDUCE_HARVEST_TIME_FREE);
            msg.SendMsgToServer();
        };
        // Blocked while harvest is ready. Otherwise ShowTopInfo checks the gem cost and asks for
        // confirmation before anything is sent.
        UIEventListener.Get(this._diamGrowBtn).onClick = delegate(GameObject go) {
			if(_isBtnType){
				return;
			}
            GodTreeData data = Single<GameConfig>.Instance.m_GodTreeData;
            if(data == null)
            {
                Debug.Log("data == null");
                return;
            }
            byte times = (byte)Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFeeTimes];
            ShowTopInfo();
        };
        // The click sound plays even when the tree is not ready; the harvest-and-plant request is
        // sent only once the countdown has ended.
        UIEventListener.Get(this._treeBtn).onClick = delegate(GameObject go) {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            if (!_isBtnType)
            {
                return;
            }
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_HARVEST_AND_PLANT_TREE);
            msg.SendMsgToServer();
        };
    }

    /// <summary>
    /// k is only forwarded to RefurbishInfo, which uses it in a log message. The exp entry for the
    /// account's current level is seeded into GodTreeDataManage first, with m_uiTreeExp narrowed to
    /// ushort, because NoftUI's "Exp" case reads it back from there.
    /// </summary>
    public void SetInfo(ushort k) {
        _godTreeData = Single<GameConfig>.Instance.m_GodTreeData;

        if (_godTreeData == null) {
            Debug.Log("GodTreeData == NULL");
            return;
        }

        GodTreeDataManage.Instance.SetExpData(Single<CAccountData>.Instance.m_ucTreeLevel, (ushort)Single<CAccountData>.Instance.m_uiTreeExp);


        this.RefurbishInfo(k);
        this.RefurbishBar(_godTreeData.GodTreeLv, (ushort)Single<CAccountData>.Instance.m_uiTreeExp);
        this.RefurbishTime(_godTreeData.GodTreeLv);



    }

    /// <summary>
    /// args[0] is the event tag and the optional args[1] is parsed as a tree level; a non-numeric
    /// value makes ushort.Parse throw. For example, ("Exp", 3) refreshes for level 3. Tags other
    /// than "Time" and "Exp" are ignored.
    /// </summary>
    public void NoftUI(params object[] args) {
        string eventtag = args[0].ToString();
        ushort k = 0;
        if (args.Length > 1) {
            k = ushort.Parse(args[1].ToString());
        }
        switch (eventtag) {
            case "Time":
                this.RefurbishInfo(k);
                this.RefurbishTime(k);
                break;
            case "Exp":
                // GetItemData returns null when no entry exists for k, so this case relies on an
                // entry having been stored through SetExpData or UpdateExp.
                ushort exp = GodTreeDataManage.Instance.GetItemData(k).Exp;
                this.RefurbishBar(k, exp);
                this.RefurbishTime(k);
                this.RefurbishInfo(k);

                GodTreeData data = Single<GameConfig>.Instance.GetGodTreeData(k);
                if (data == null)
                {
                    Debug.LogError("data == NULL !! " + k);
                    return;
                }
                // The model is reloaded only when the config's tree model differs from _modelID,
                // so most exp gains keep the existing model.
                if (this._modelID != Single<GameConfig>.Instance.m_GodTreeData.TreeModelID)
                {
                    this.LoadModel(Single<GameConfig>.Instance.m_GodTreeData.TreeModelID);
                }
                break;
        }

    }


    /// <summary>
    /// The cooldown length comes from RefreshTimeDic, keyed by the number of free uses consumed,
    /// and is 0 when there is no entry. It ends at the eACT_FreeCDTime start plus that length: a
    /// start of T with 1 use and an entry of 600 ends at T+600. If the end has passed, the
    /// countdown is zeroed and the remaining free uses are shown.
    /// </summary>
    public void RefurbishRestTime() {
        GodTreeData data = Single<GameConfig>.Instance.m_GodTreeData;
        if (data == null) {
			return;
		}

		if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TreeFreeTimes))
		{
			Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFreeTimes] = 0;
		}
		uint times = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFreeTimes];
        uint validity = 0;
        if (Single<GameConfig>.Instance.m_GodTreeData.RefreshTimeDic.ContainsKey((byte)times))
        {
            validity = Single<GameConfig>.Instance.m_GodTreeData.RefreshTimeDic[(byte)times];
        }
        uint starttime = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_FreeCDTime];
        uint endtime = starttime + validity;
        System.DateTime time = GameGlobal.ConvertDateTime(endtime);
        if (time > GameGlobal.Now)
        {
            uint st = (uint)(time - GameGlobal.Now).TotalSeconds;
            this._restTime.SetTime(st);
        }
        else
        {
            this._restTime.SetTime(0f);
            this._restTimeLabel.text = Language.Get("20337") + (data.FreeTimes - times) + "/" + data.FreeTimes;
        }
    }

    /// <summary>
    /// The label shows remaining free uses as FreeTimes − used, so 5 and 2 give "3/5". The price is
    /// looked up by paid uses. When there is no entry for the current count and the count has
    /// reached BuyDiamondMax, the BuyDiamondMax entry is used; otherwise the price label keeps its
    /// old text.
    /// </summary>
    public void RefurbishInfo(ushort k) {
        GodTreeData data = Single<GameConfig>.Instance.m_GodTreeData;
        if (data == null) {
            Debug.Log(" NULL !!" + k);
            return;
        }
		if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TreeFreeTimes))
		{
			Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFreeTimes] = 0;
		}
		uint times = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFreeTimes];

        _treeLevel.text = Language.Get("20338") + data.GodTreeLv.ToString();
        _restTimeLabel.text = Language.Get("20337") + (data.FreeTimes - times) + "/" + data.FreeTimes;
		
		if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TreeFeeTimes))
		{
			Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFeeTimes] = 0;
		}
		byte timeindex = (byte)Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFeeTimes];
        if (data.DiamondConsumptionDic.ContainsKey(timeindex))
        {
            _priceLabel.text = Language.Get("20340") + data.DiamondConsumptionDic[timeindex];
        }
        else if (timeindex >= data.BuyDiamondMax)
        {
            _priceLabel.text = Language.Get("20340") + data.DiamondConsumptionDic[(byte)data.BuyDiamondMax];
        }
        // Cleared here; Update fills it again while the harvest countdown runs.
        _awardTimeLabel.text = string.Empty;
    }

    /// <summary>
    /// Above level 1, once current reaches this level's LevelUpExp, the bar shows the exp past the
    /// previous level's threshold over this level's threshold. For example, level 2 with 200, the
    /// previous level with 100 and current 250 gives 150/200 = 0.75. In every other case the bar is
    /// current/LevelUpExp. A LevelUpExp of 0 marks the top level, which gets a fixed max-level
    /// label.
    /// </summary>
    private void RefurbishBar(ushort k, ushort current) {
        GodTreeData data = Single<GameConfig>.Instance.GetGodTreeData(k);

        if (data == null) {
            Debug.Log("data == NULL !!" + k);
            return;
        }
        if (k > 1) {
            GodTreeData minusdata = Single<GameConfig>.Instance.GetGodTreeData((ushort)(k - 1));
            if (minusdata == null) {
                Debug.Log("LastData == NULL !!" + (ushort)(k - 1));
                return;
            }
            if( current >= data.LevelUpExp )
            {
                ushort minusCur = (ushort)(current - minusdata.LevelUpExp);
                ushort minusMax = data.LevelUpExp;
                this._bar.fillAmount = (minusCur + 0f) / (minusMax + 0f);
            }
            else
            {
                this._bar.fillAmount = (current + 0f) / (data.LevelUpExp + 0f);
            }
        } else {
            this._bar.fillAmount = (current + 0f) / (data.LevelUpExp + 0f);
        }
        if (data.LevelUpExp == 0)
        {
            this._barLabel.text = "神树已满级";
        }
        else
        {
            this._barLabel.text = current + "/" + data.LevelUpExp;
        }
    }



    /// <summary>
    /// While the harvest countdown runs, each tick updates the label and, at most once a second,
    /// resyncs the bar through RefurbishTime. When it stops, the block guarded by _isBtnType runs
    /// once: it fills the bar, clears the label, marks the tree harvestable and lights the home red
    /// point. The rest countdown works the same way and rewrites the free-use label once when it
    /// ends.
    /// </summary>
    void Update()
    {
        _awardRefurbishTime += Time.deltaTime;


        if (_awardTime != null) {
            if (_awardTime.RUN) {
                if (_awardTime.Update()) {
					_isBtnType = false;
                    this._awardTimeLabel.text = Language.Get("20341") + _awardTime.FormatTimeDHMS();
                    if (this._awardRefurbishTime > 1f)
                    {
                        ushort k = Single<CAccountData>.Instance.m_ucTreeLevel;
                        this.RefurbishTime(k);
                        this._awardRefurbishTime = 0f;
                    }
                }
            } else if(!_isBtnType){
                this._awardBar.fillAmount = 1;
                this._awardTimeLabel.text = string.Empty;
				this._isBtnType = true;

                HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.GodLocalityButton);

			}
        }

        if (_restTime != null) {
            if (_restTime.RUN) {
                if (_restTime.Update()) {
                    this._isRestTiem = false;
                }
            } else if (!_isRestTiem) {
				if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_TreeFreeTimes))
				{
					Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFreeTimes] = 0;
				}
				uint times = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFreeTimes];
                uint alltimes = Single<GameConfig>.Instance.m_GodTreeData.FreeTimes;
                _restTimeLabel.text = Language.Get("20337") + (alltimes - times) + "/" + Single<GameConfig>.Instance.m_GodTreeData.FreeTimes;
                this._isRestTiem = true;
            }
        }
    }

	private void RefurbishAwardBarTime()
	{
		
	}

    /// <summary>
    /// Appends the reward items for the account's tree level to the award box's list, in config
    /// order.
    /// </summary>
    private void OnClickShowAward() {
        _godTreeData = Single<GameConfig>.Instance.GetGodTreeData(Single<CAccountData>.Instance.m_ucTreeLevel);

        for (int i = 0; i < _godTreeData.ItemID.Count; i++) {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(_godTreeData.ItemID[i]);
            this._godAwardBox._awardItemList.Add(item);
        }
    }

    /// <summary>
    /// The UI state switches to the message state before the checks. The paid-use index is capped
    /// at BuyDiamondMax, so 7 with a maximum of 5 uses the price for 5. Too few gems shows a popup
    /// and stops. Otherwise a confirm dialog shows the cost: OK sends the paid speed-up request and
    /// Cancel does nothing.
    /// </summary>
    private void ShowTopInfo() {
        GodTreeData data = Single<GameConfig>.Instance.m_GodTreeData;
        if (data == null) {
            Debug.Log("data == null");
            return;
        }

        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

		byte timeindex = (byte)Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TreeFeeTimes];
        if (timeindex >= data.BuyDiamondMax)
        {
            timeindex = (byte)data.BuyDiamondMax;
        }
        if ( data.DiamondConsumptionDic.ContainsKey(timeindex) && Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < data.DiamondConsumptionDic[timeindex] )
        {
            MessageWindow.Instance.PopupMessage( Language.Get("20342") );
            return;
        }
        if (MessageWindow.Instance != null) {
            string text2 = string.Format( Language.Get("20343"), data.DiamondConsumptionDic[timeindex] );
            MessageWindow.Instance.Show(Language.Get("20011"), text2, eMessageButtonType.eOKCancelButton);
            MessageWindow.Instance.OnOkEvent = new MessageWindow.OnOkButton(RefreshOKBtn);
            MessageWindow.Instance.OnCancelEvent = new MessageWindow.OnCancelButton(RefreshCancel);
        }
    }

    private void RefreshOKBtn() {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_REDUCE_HARVEST_TIME_FEE);
        msg.SendMsgToServer();
    }

    private void RefreshCancel() { }

    /// <summary>
    /// Destroys any current model, then starts an async load of the prefab named "C" plus the id,
    /// for example 12 → "C12". The result arrives in OnLoadDoneWings.
    /// </summary>
    private void LoadModel(uint modelID) {
        if (_godTreeModel != null) {
            Object.Destroy(this._godTreeModel);
        }
		AsyncLoadGameObject loader = new AsyncLoadGameObject("C" + modelID, new AsyncLoadGameObject.LoadDoneCallBack(OnLoadDoneWings));
        loader.usTextureID = (ushort)1200;
		loader.StartLoading();
    }

    /// <summary>
    /// If the panel's object is gone when loading finishes, the new object is destroyed instead of
    /// kept. Otherwise it gets a fixed local transform, and every transform under it, including
    /// inactive ones, moves to the PetCombat layer. It is then stored so the next LoadModel or
    /// OnDisable can destroy it.
    /// </summary>
    public void OnLoadDoneWings(GameObject GmObj, AsyncLoadGameObject loader) {
        if (this.gameObject == null) {
            Destroy(GmObj);
            return;
        }

        GmObj.transform.localPosition = new Vector3(0f, 0.01f, 0.47f);
		GmObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		GmObj.transform.localScale = Vector3.one;

        int layer = LayerMask.NameToLayer("PetCombat");
        Transform[] ts = GmObj.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; i++)
        {
            ts[i].gameObject.layer = layer;
        }
		this._godTreeModel = GmObj;
    }

    private void loadOver()
    {
        this.usLoadCount++;
        if (this.usLoadCount == this.usLoadTotalCount && HomeWindow.Instance != null && HomeWindow.Instance.gameObject.activeSelf)
        {
            HomeWindow.Instance.isOpenBtn = true;
        }
    }

	/// <summary>
	/// A texture id of 0 skips loading. Otherwise it loads "T" plus the id plus ".jpg" (305 →
	/// "T305.jpg"), tagged with the fashion type's hash code.
	/// </summary>
	private void LoadTex(Transform ts, FashionType type, ushort textrueID){
		if(textrueID == 0)
			return ;

        SetMesh(ts, type);

		AsyncLoadTexture loader = new AsyncLoadTexture(type.GetHashCode(), "T" + textrueID + ".jpg", new AsyncLoadTexture.LoadDoneCallBack(OnCreateTextrue) );
		loader.StartLoading ();
	}

    private void SetMesh(Transform trans, FashionType type)
    {
    }

	private void OnCreateTextrue(int index, Texture2D texture, int index1 = 0){

    }
}
