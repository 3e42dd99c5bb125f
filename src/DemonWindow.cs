/*
 * Drives the world boss panel: the boss HP bar, the buy-buffer and start-fight buttons, two
 * countdown timers, and the damage and reward rankings. SetInfo is the entry point: it clears old
 * rows, reads the player's counters from CAccountData, requests ranks 1 to 3 from the server and
 * starts the timers. Config comes from GameConfig.m_worldBoss, and the active state lives in
 * LimitActivityManage, whose DemonActiveType SetDemonType reads to show or hide the buttons.
 * SetBossHp and CreatorHurtRank are public and not called here, so their callers supply the boss
 * HP and the ranking page. Update ticks both timers and recomputes the activity state once the
 * countdown stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DemonWindow : MonoBehaviour
{
    public UILabel _bossLevel;
    public UILabel _levelType;
    public UILabel _demonTimeLabel;
    public UILabel _startInfoLabel;

    public UIGrid _hurtGrid;
    public UIGrid _awardGrid;

    public GameObject _hpObj;
    public GameObject _hurtRankObj;
    public GameObject _awardRankObj;
    public GameObject _bufferBtn;
    public GameObject _startBtn;
    public GameObject _awardRankBtn;
    public GameObject _hurtRankBtn;
    public GameObject _levelCDBtnObj;
    public UIScrollView _hurtScrollView;
    public DemonAwardInfo _demonAwardInfo;
    public UISprite _bar;
    public UILabel _hpLaber;
    public UILabel _needGemLabel;
    public UILabel _levelCDLabel;
    public UILabel _myHurtLabel;
    public UILabel _startBtnLabel;
    public UILabel _needCoinLabel;
    public PetAttributeInfo[] _AttributeInfo;
    /// <summary>
    /// Encouragement purchases in the current round, loaded from the eACT_WordBossAttFlag counter
    /// and reset to 0 when the round flag is off.
    /// </summary>
    private uint _buyBufferTiems = 0;
    /// <summary>
    /// Counter read from eACT_BigBossCourage; it picks the challenge tier that sets the fight cost.
    /// </summary>
    private uint _attBossTiems = 0;
    /// <summary>
    /// Damage ranking page last requested; page n covers ranks n*10+1 to n*10+10.
    /// </summary>
    private uint _index = 0;
    /// <summary>
    /// True while the fight cooldown runs; the start button then buys off the cooldown instead of
    /// starting a fight.
    /// </summary>
    private bool _isCDTimes = false;
    /// <summary>
    /// Boss max HP at its current level, saved by SetBossHp and used to turn the player's damage
    /// into a percent; it stays 0 until SetBossHp succeeds.
    /// </summary>
    private float _bossMaxHp = 0;
    /// <summary>
    /// Set by RefurbishUI to one less than the number of encouragement entries.
    /// </summary>
    private int maxBuyTimes = 0;
    /// <summary>
    /// Fight cooldown timer; while it runs, Update shows the cooldown row.
    /// </summary>
    CCalculagraph _refurbishTime = new CCalculagraph(false);
    /// <summary>
    /// Countdown to the end of the fight or to its start; when it stops, Update calls SetActiveTime
    /// again.
    /// </summary>
    CCalculagraph _countdownTime = new CCalculagraph(false);

    /// <summary>
    /// Order matters: CleanData resets the rank lists and unhooks the drag handler, then
    /// RefurbishUI reloads the buy count (overwriting the 0 set here), and the handler is hooked
    /// again, so one subscription remains.
    /// </summary>
    public void SetInfo()
    {
        _demonAwardInfo.gameObject.SetActive(false);
        CleanData();
        _buyBufferTiems = 0;
        _index = 0;

        RefurbishUI();
        BtnEvent();
  
        // Requests the first three ranks; OnDragFinished later asks for pages of ten.
        UpdateRank(1, 3);

        _hurtScrollView.onDragFinished += OnDragFinished;
            
        // A missing counter is added as 0 so the indexer below finds a key.
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_BigBossCourage))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_BigBossCourage] = 0;
        }
        _attBossTiems = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_BigBossCourage];
        // SetBossTime runs before SetActiveTime because SetActiveTime ends in SetDemonType, which
        // stops the cooldown timer unless the fight is running.
        SetBossTime();
        SetActiveTime();
    }

    /// <summary>
    /// Computes the HP percent from LimitActivityManage.DemonHp and the max HP of the boss's
    /// attribute template at DemonLevel; e.g. max 200000 and current 50000 give 25% and a bar fill
    /// of 0.25.
    /// </summary>
    public void SetBossHp()
    {
        if (Single<GameConfig>.Instance.m_worldBoss == null)
        {
            Debug.LogError("Single<GameConfig>.Instance.m_worldBoss == null");
            return;
        }

        uint worldBossID = Single<GameConfig>.Instance.m_worldBoss.m_worldBossID;
        CSceneData sceneInfo = Single<GameConfig>.Instance.GetSceneInfo(Single<GameConfig>.Instance.m_worldBoss.m_usSceneID);
        if (sceneInfo == null)
        {
            Debug.LogError("SceneData == null " + Single<GameConfig>.Instance.m_worldBoss.m_usSceneID);
            return;
        }
        Dictionary<eAttribute, float> dicMonAtt = Single<GameConfig>.Instance.GetMonsterAttribute(Single<GameConfig>.Instance.GetMonsterInfo(worldBossID).btAttribute, LimitActivityManage.Instance.DemonLevel);
        if (dicMonAtt == null)
        {
            Debug.LogError("dicMonAtt == null " + worldBossID);
            return;
        }

        float maxHP = dicMonAtt[eAttribute.eAT_MaxHealthPoint];
        float currentHp = (float)LimitActivityManage.Instance.DemonHp;
        // A zero max HP returns before any division and leaves _bossMaxHp at its old value.
        if (maxHP == 0)
        {
            Debug.LogError("currentHp == 0" + maxHP);
            return;
        }

        _bossMaxHp = maxHP;
        float hpPercent = currentHp / maxHP * 100;

        // The label is rounded to two decimals, while the bar gets the unrounded ratio.
        _hpLaber.text = Math.Round(hpPercent, 2) + "%";
        _bar.fillAmount = currentHp / maxHP;
        _bossLevel.text = LimitActivityManage.Instance.DemonLevel + Language.Get(10809);

        // Zero HP closes the activity before the buttons are refreshed.
        if (LimitActivityManage.Instance.DemonHp <= 0)
            LimitActivityManage.Instance.DemonActiveType = DemonType.DemonClose;
        SetDemonType();

    }

    /// <summary>
    /// Walks the configured start hours in list order and decides whether the fight is running,
    /// about to start or closed, then sets the countdown. The fight lasts m_fDurationTime seconds
    /// from its start hour: e.g. a duration of 1800 gives se = 29, so h = 0, min = 29 and the end
    /// is hh:29:59. The first start hour later than the current hour ends the scan. If no branch
    /// sets a state, the previous state is kept and applied.
    /// </summary>
    private void SetActiveTime()
    {
        uint[] time = new uint[Single<GameConfig>.Instance.m_worldBoss.m_startList.Count];
        for (int i = 0; i < Single<GameConfig>.Instance.m_worldBoss.m_startList.Count; i++)
        {
            if (Single<GameConfig>.Instance.m_worldBoss.m_startList == null)
                return;
            time[i] = Single<GameConfig>.Instance.m_worldBoss.m_startList[i];
            if (GameGlobal.Now.Hour == time[i])
            {
                // If the boss is already dead in the running hour, the countdown stops, the
                // activity closes and no later hour is checked.
                if (LimitActivityManage.Instance.DemonHp <= 0)
                {
                    _countdownTime.SetTime(0);
                    LimitActivityManage.Instance.DemonActiveType = DemonType.DemonClose;
                    return;
                }
                int se = (int)(Single<GameConfig>.Instance.m_worldBoss.m_fDurationTime / 60f) - 1;
                int min = se % 60;
                int h = se / 60;
                System.DateTime durationTime = new System.DateTime(GameGlobal.Now.Year, GameGlobal.Now.Month, GameGlobal.Now.Day, (int)time[i] + h, min, 59);
                // Past the end time the fight is over; a later start hour may still be near.
                if (GameGlobal.Now > durationTime)
                {
                    _countdownTime.SetTime(0);
                    LimitActivityManage.Instance.DemonActiveType = DemonType.DemonClose;
                    continue;
                }
                // One extra second so the countdown runs out just after hh:mm:59.
                uint tt = (uint)(durationTime - GameGlobal.Now).TotalSeconds + 1;
                _countdownTime.SetTime(tt);
                LimitActivityManage.Instance.DemonActiveType = DemonType.DemonStart;
                break;
            }
            if (GameGlobal.Now.Hour < time[i])
            {
                if (GameGlobal.Now.Hour == (time[i] - 1))
                {
                    // m_fNoticeTime is in seconds; with 600 the Ready state begins at minute 50 of
                    // the preceding hour and counts down to hh:00:01.
                    if (GameGlobal.Now.Minute >= 60f - Single<GameConfig>.Instance.m_worldBoss.m_fNoticeTime / 60f)
                    {
                        System.DateTime noticeTime = new System.DateTime(GameGlobal.Now.Year, GameGlobal.Now.Month, GameGlobal.Now.Day, (int)time[i], 0,1);
                        uint tt = (uint)(noticeTime - GameGlobal.Now).TotalSeconds;
                        _countdownTime.SetTime(tt);
                        LimitActivityManage.Instance.DemonActiveType = DemonType.DemonReady;
                    }
                }
                // A start hour still ahead stops the scan whether or not the notice window was
                // reached.
                break;
            }
        }
        SetDemonType();
    }

    /// <summary>
    /// Shows the fight cost and the remaining cooldown. The tier is the first whose m_usLower
    /// exceeds _attBossTiems, with tier 0 when none does; e.g. lowers 3, 6, 9 and 4 attacks pick
    /// tier 1. Nothing is updated while the counter is 0.
    /// </summary>
    private void SetBossTime()
    {
        if (_attBossTiems <= 0)
            return;
        if (Single<GameConfig>.Instance.m_worldBoss == null)
        {
            Debug.LogError("Single<GameConfig>.Instance.m_worldBoss == null ");
            return;
        }
        List<CChallengeData> data = Single<GameConfig>.Instance.m_worldBoss.m_challengeDataList;
        if (data == null)
        {
            Debug.LogError("data == null ");
            return;
        }

        int j = 0;
        for (int i = 0; i < data.Count; i++)
        {
            if (_attBossTiems < data[i].m_usLower)
            {
                j = i;
                break;
            }
        }

        if (data[j] == null)
        {
            Debug.LogError("data == null " + j);
            return;
        }

        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_BigBossChallenge))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_BigBossChallenge] = 0;
        }
        // This counter holds a timestamp for GameGlobal.ConvertDateTime; a time still in the
        // future is the end of the cooldown.
        uint fightCoolTime = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_BigBossChallenge];
        System.DateTime time = GameGlobal.ConvertDateTime(fightCoolTime);
        if (time > GameGlobal.Now)
        {
            uint tt = (uint)(time - GameGlobal.Now).TotalSeconds;
            _refurbishTime.SetTime(tt);
        }
        else
            _refurbishTime.SetTime(0);


        _needCoinLabel.text = string.Empty + data[j].m_coin.m_uiCoinNumber;
    }
    
    /// <summary>
    /// Sends the requested rank range as two 32-bit values; the reply is handled outside this
    /// class.
    /// </summary>
    public void UpdateRank(uint from, uint to)
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_BIGBOSS_INFO);
        msg.PushU32(from);
        msg.PushU32(to);
        msg.SendMsgToServer(true, 10f, null);
    }

    void OnDisable()
    {
        CleanData();
    }

    /// <summary>
    /// Clears the shared ranking data and destroys every row under both grids, inactive ones
    /// included, then shows both rank panels again. Unity's Destroy takes effect at the end of the
    /// frame, so the rows still exist for the rest of this call.
    /// </summary>
    public void CleanData()
    {
        LimitActivityManage.Instance.HurtRankData.Clear();

        _hurtRankObj.SetActive(true);
        _awardRankObj.SetActive(true);
        DemonAwardRankItem[] awardRankItem = _awardGrid.GetComponentsInChildren<DemonAwardRankItem>(true);
        DemonHurtRankItem[] demonRank = _hurtGrid.GetComponentsInChildren<DemonHurtRankItem>(true);
        for (int i = 0; i < awardRankItem.Length; i++)
        {
            Destroy(awardRankItem[i].gameObject);
        }
        for (int i = 0; i < demonRank.Length; i++)
        {
            Destroy(demonRank[i].gameObject);
        }

        // The null test skips the removal only when nothing is subscribed.
        if (_hurtScrollView.onDragFinished != null)
            _hurtScrollView.onDragFinished -= OnDragFinished;
    }

    /// <summary>
    /// Start and Ready show the buy and start buttons and the attribute rows. Ready and Close stop
    /// the cooldown timer, and Close also stops the countdown and hides the rows.
    /// </summary>
    public void SetDemonType()
    {
        switch (LimitActivityManage.Instance.DemonActiveType)
        {
            case DemonType.DemonStart:
                _bufferBtn.SetActive(true);
                _startBtn.SetActive(true);
                _levelType.text = Language.Get(10810);
                for (int i = 0; i < _AttributeInfo.Length; i++)
                {
                    _AttributeInfo[i].gameObject.SetActive(true);
                }     
                break;

            case DemonType.DemonReady:
                _bufferBtn.SetActive(true);
                _startBtn.SetActive(true);
                _refurbishTime.SetTime(0);
                _levelType.text = Language.Get(10811);
                for (int i = 0; i < _AttributeInfo.Length; i++)
                {
                    _AttributeInfo[i].gameObject.SetActive(true);
                }
                break;

            case DemonType.DemonClose:
                _bufferBtn.SetActive(false);
                _startBtn.SetActive(false);
                for (int i = 0; i < _AttributeInfo.Length; i++)
                {
                    _AttributeInfo[i].gameObject.SetActive(false);
                }
                _refurbishTime.SetTime(0);
                _countdownTime.SetTime(0);
                _levelType.text = Language.Get(10812);
                break;
        }
    }

    /// <summary>
    /// onClick is assigned, not added, so repeated SetInfo calls replace the handlers instead of
    /// stacking them.
    /// </summary>
    private void BtnEvent()
    {
        UIEventListener.Get(_bufferBtn).onClick = delegate(GameObject go)
        {
            // Checks stop at the first failure: limit reached, boss dead, no config entry for the
            // next purchase, or too few gems. The next purchase uses entry _buyBufferTiems + 1,
            // e.g. after 2 purchases the cost comes from entry 3.
            if (_buyBufferTiems >= maxBuyTimes)
            {
                Tips(Language.Get(10814));
                return;
            }
            if (LimitActivityManage.Instance.DemonHp <= 0)
            {
                Tips(Language.Get(10815));
                return;
            }
            uint temIndex = _buyBufferTiems + 1;
            if (!Single<GameConfig>.Instance.m_worldBoss.m_encourageDataDic.ContainsKey((byte)temIndex))
            {
                Debug.LogError("m_encourageDataDic == null " + temIndex);
                return;
            }
            uint needCoinNumber = Single<GameConfig>.Instance.m_worldBoss.m_encourageDataDic[(byte)temIndex].m_coin.m_uiCoinNumber;
            if (Single<CAccountData>.Instance.m_CoinArray[(uint)CAccountData.eCoinType.eCT_Gem] < needCoinNumber)
            {
                Tips(Language.Get(1121));
                return;
            }
            // The first purchase, or any purchase while IsBuyBuffer is false, goes through a gem
            // confirmation dialog; otherwise the buy request is sent at once. With no
            // MessageWindow only the UI state changes and nothing is bought.
            if (_buyBufferTiems == 0)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.useGem(delegate()
                    {
                        BuyBuffer();
                    }, string.Format(Language.Get(10816), needCoinNumber));
                }
            }
            else if (!LimitActivityManage.Instance.IsBuyBuffer)
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.useGem(delegate()
                    {
                        BuyBuffer();
                    }, string.Format(Language.Get(10816), needCoinNumber));
                }
            }
            else
            {
                BuyBuffer();
            }
        };

        UIEventListener.Get(_startBtn).onClick = delegate(GameObject go)
        {
            // During the cooldown the button buys off the cooldown instead. Otherwise, with the
            // boss alive and the fight not in Ready, a start request for the boss scene is sent.
            if (_isCDTimes)
            {
                StartFight();
                return;
            }

            if (LimitActivityManage.Instance.DemonHp <= 0)
            {
                Tips(Language.Get(10815));
                return;
            }

            if (LimitActivityManage.Instance.DemonActiveType == DemonType.DemonReady)
            {
                Tips(Language.Get(10811));
                return;
            }

            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_START_BIGBOSS);
            msg.SetMsgExtra((byte)eMsgFromPlayerType.ACT_BIGBOSS);
            msg.PushU16(Single<GameConfig>.Instance.m_worldBoss.m_usSceneID);
            msg.SendMsgToServer(true, 10f, null);
        };

        // The reward tab destroys the loaded damage rows and stops paging, so the damage tab shows
        // no rows until more are loaded.
        UIEventListener.Get(_awardRankBtn).onClick = delegate(GameObject go)
        {
            _index = 0;     //奖励排行墙没有请求多余排行
            DemonHurtRankItem[] demonRank = _hurtGrid.GetComponentsInChildren<DemonHurtRankItem>(true);
            for (int i = 0; i < demonRank.Length; i++)
            {
                Destroy(demonRank[i].gameObject);
            }
            _hurtRankObj.SetActive(false);
            _awardRankObj.SetActive(true);
            _hurtScrollView.onDragFinished -= OnDragFinished;
            
            CreatorAwardRank();
        };

        UIEventListener.Get(_hurtRankBtn).onClick = delegate(GameObject go)
        {
            _hurtRankObj.SetActive(true);
            _awardRankObj.SetActive(false);
            // Removing before adding keeps at most one subscription, whatever state the other tab
            // left.
            _hurtScrollView.onDragFinished -= OnDragFinished;
            _hurtScrollView.onDragFinished += OnDragFinished;
        };
    }

    /// <summary>
    /// Request for one encouragement purchase, carrying the boss scene id.
    /// </summary>
    public void BuyBuffer()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ENCOURAGE);
        msg.SetMsgExtra((byte)eMsgFromPlayerType.ACT_BIGBOSS);
        msg.PushU16(Single<GameConfig>.Instance.m_worldBoss.m_usSceneID);
        msg.SendMsgToServer(true, 10f, null);
    }

    /// <summary>
    /// Buys off the fight cooldown. The challenge tier is found from _attBossTiems the same way
    /// SetBossTime finds it, and the player's coins of that tier's type are checked against its
    /// cost. Unless IsStartFight is set, a confirmation dialog comes first.
    /// </summary>
    public void StartFight()
    {
        int j = 0;
        List<CChallengeData> data = Single<GameConfig>.Instance.m_worldBoss.m_challengeDataList;
        if (data == null)
        {
            Debug.LogError("data == null");
            return;
        }
        for (int i = 0; i < data.Count; i++)
        {
            if (_attBossTiems < data[i].m_usLower)
            {
                j = i;
                break;
            }
        }

        int coinIndex = (int)(data[j].m_coin.m_eCoinType);

        if (j < 0)
        {
            Debug.LogError("current = " + j);
            return;
        }
        if (LimitActivityManage.Instance.DemonHp <= 0)
        {
            Tips(Language.Get(10815));
            return;
        }
        uint needCoinNumber = data[j].m_coin.m_uiCoinNumber;
        if (Single<CAccountData>.Instance.m_CoinArray[coinIndex] < needCoinNumber)
        {
            Tips(Language.Get(1941));
            return;
        }
        if (!LimitActivityManage.Instance.IsStartFight)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.useGem(delegate()
                {
                    CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUY_WORLDBOSS_CD);
                    msg.SetMsgExtra((byte)eMsgFromPlayerType.ACT_BIGBOSS);
                    msg.PushU16(Single<GameConfig>.Instance.m_worldBoss.m_usSceneID);
                    msg.SendMsgToServer(true, 10f, null);
                }, string.Format(Language.Get(10817), needCoinNumber));
            }
        }
        else
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BUY_WORLDBOSS_CD);
            msg.SetMsgExtra((byte)eMsgFromPlayerType.ACT_BIGBOSS);
            msg.PushU16(Single<GameConfig>.Instance.m_worldBoss.m_usSceneID);
            msg.SendMsgToServer(true, 10f, null);
        }
    }

    /// <summary>
    /// Reloads the buy count and the price. The current round is the start hour now running, or the
    /// next one when the notice window has begun. If that hour's bit in the eACT_CourageFlag mask
    /// is off, the purchases belong to an older round, so the count, its stored counter and the
    /// bonuses are reset. When no hour matches, bit 0 is tested.
    /// </summary>
    public void RefurbishUI()
    {
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_WordBossAttFlag))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_WordBossAttFlag] = 0;
        }
        _buyBufferTiems = Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_WordBossAttFlag];
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_CourageFlag))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_CourageFlag] = 0;
        }
        uint flagMap = Single<CAccountData>.Instance.GetTotalCountMap(eActionCountType.eACT_CourageFlag);
        uint[] time = new uint[Single<GameConfig>.Instance.m_worldBoss.m_startList.Count];

        int hour = GameGlobal.Now.Hour;
        System.DateTime nowTime = new System.DateTime(GameGlobal.Now.Year, GameGlobal.Now.Month, GameGlobal.Now.Day, GameGlobal.Now.Hour, GameGlobal.Now.Minute, 1);
        ushort currentBossStartTime = 0;
        for (int i = 0; i < Single<GameConfig>.Instance.m_worldBoss.m_startList.Count; i++)
        {
            if (Single<GameConfig>.Instance.m_worldBoss.m_startList == null)
                return;
            time[i] = Single<GameConfig>.Instance.m_worldBoss.m_startList[i];
            if((time[i] - 1) == hour)
            {
                if (GameGlobal.Now.Minute >= 60f - Single<GameConfig>.Instance.m_worldBoss.m_fNoticeTime / 60f)
                {
                    currentBossStartTime = (ushort)time[i];
                    break;
                }
            }
            if (Single<GameConfig>.Instance.m_worldBoss.m_startList[i] == hour)
            {
                currentBossStartTime = (ushort)Single<GameConfig>.Instance.m_worldBoss.m_startList[i];
                break;
            }
        }

        bool CheckFlag = GameGlobal.BitIsOn(flagMap, currentBossStartTime);
        if (!CheckFlag)
        {
            _buyBufferTiems = 0;
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_WordBossAttFlag] = 0;
            LimitActivityManage.Instance.AddAttrBuffer.Clear(); ;
        }

        if (Single<GameConfig>.Instance.m_worldBoss == null)
        {
            Debug.LogError("m_worldBoss == null !!"); 
            return;
        }
        Dictionary<byte, CEncourageData> data = Single<GameConfig>.Instance.m_worldBoss.m_encourageDataDic;
        // The price shown is for the next purchase, capped at maxBuyTimes: e.g. with 6 entries the
        // cap is 5, so after 5 purchases the price of entry 5 stays shown.
        uint temIndex = _buyBufferTiems + 1;
        maxBuyTimes = data.Count - 1;
        if (temIndex >= maxBuyTimes)
            temIndex = (uint)maxBuyTimes;
        if (!data.ContainsKey((byte)temIndex))
        {
            Debug.LogError(" m_encourageDataDic == null " + temIndex);
            return;
        }
        _needGemLabel.text = CoinType((byte)data[(byte)temIndex].m_coin.m_eCoinType) + "" + data[(byte)temIndex].m_coin.m_uiCoinNumber;
        // The button turns grey only once purchases reach the full entry count.
        ColorEffect.changeGrey(_bufferBtn.GetComponent<UISprite>(), _buyBufferTiems >= Single<GameConfig>.Instance.m_worldBoss.m_encourageDataDic.Count);
        _startInfoLabel.text = StringX.GetStringX(Single<GameConfig>.Instance.m_worldBoss.m_sIntroduction);

        float dePhysicalAtt = 0;
        float deMagicAtt = 0;
        // The current bonus comes from entry _buyBufferTiems; without that entry the attribute
        // rows and AddBuffer are skipped.
        if (!data.ContainsKey((byte)_buyBufferTiems))
            return;
        if (data[(byte)_buyBufferTiems].attChangeDic.ContainsKey((byte)eAttribute.eAT_Attack))
        {
            dePhysicalAtt = data[(byte)_buyBufferTiems].attChangeDic[(byte)eAttribute.eAT_Attack].fValue;
        }
        if (data[(byte)_buyBufferTiems].attChangeDic.ContainsKey((byte)eAttribute.eAT_DamageRate))
        {
            deMagicAtt = data[(byte)_buyBufferTiems].attChangeDic[(byte)eAttribute.eAT_DamageRate].fValue;
        }
        int i1 = 0;
        foreach (KeyValuePair<byte, CSkillConfig.CAttributeChange> change in data[(byte)_buyBufferTiems].attChangeDic)
        {
            if (_AttributeInfo.Length <= i1)
            {
                Debug.LogError("222");
                return;
            }
            // Values are shown times 100, e.g. 0.15 becomes 15, one row per attribute in
            // dictionary order; if there are more attributes than rows, the fill stops and
            // AddBuffer is skipped.
            _AttributeInfo[i1].Init((eAttribute)change.Key, change.Value.fValue * 100, false, false, true);
            i1++;
        }
        AddBuffer();
    }

    /// <summary>
    /// Only the gem type has a name; other types give null, which the string concatenation in
    /// RefurbishUI turns into an empty prefix.
    /// </summary>
    string CoinType(byte index)
    {
        switch (index)
        {
            case (byte)CAccountData.eCoinType.eCT_Gem:
                return Language.Get(1404);
        }
        return null;
    }

    void CreatorAwardRank()
    {
        GameObject prefab = Resources.Load("DemonAwardRankItem") as GameObject;
        if (prefab == null)
        {
            Debug.LogError("prefab = NULL ");
            return;
        }
        // The boss level's reward tier, picked as DemonAwardInfo.SetInit picks it; one row per rank range.
        List<CWorldBossReward> rewardList = Single<GameConfig>.Instance.m_worldBossRewardList;
        // When the level is above every m_usLevelLower, tier 0 is used.
        int current = 0;
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (LimitActivityManage.Instance.DemonLevel <= rewardList[i].m_usLevelLower)
            {
                current = i;
                break;
            }
        }
        for (int i = 0; i < rewardList[current].m_worldBossRewardDataList.Count; i++)
        {
            GameObject go = Instantiate(prefab) as GameObject;
            go.transform.parent = _awardGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<DemonAwardRankItem>().SetInfo(rewardList[current].m_worldBossRewardDataList[i]);
        }
        _awardGrid.repositionNow = true;
        _awardGrid.Reposition();
    }

    /// <summary>
    /// Builds one row per HurtRankData entry, numbered i + From + 1, so From 0 gives ranks 1, 2, 3,
    /// then shows the reward info and the player's damage share. myIdex is used as damage:
    /// 0xFFFFFFFF becomes 0, and e.g. 30000 against a max HP of 200000 shows 15%, capped at 100.
    /// </summary>
    public void CreatorHurtRank(uint From,uint uTo,uint myIdex)
    {
        GameObject prefab = Resources.Load("DemonRankItem") as GameObject;
        if (prefab == null)
        {
            Debug.LogError("prefab = NULL ");
            return;
        }
        for (int i = 0; i < LimitActivityManage.Instance.HurtRankData.Count; i++ )
        {
            GameObject go = Instantiate(prefab) as GameObject;
            go.transform.parent = _hurtGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<DemonHurtRankItem>().SetInfo(LimitActivityManage.Instance.HurtRankData[i], i + (int)From + 1); 
        }
        _hurtGrid.repositionNow = true;
        _hurtGrid.Reposition();
        
        _demonAwardInfo.gameObject.SetActive(true);
        _demonAwardInfo.SetInit();

        // Without a known max HP, e.g. when SetBossHp never succeeded, the share label is left
        // unchanged.
        if (_bossMaxHp <= 0)
        {
            Debug.LogError("_bossMaxHp == " + _bossMaxHp);
            return;
        }
        if (myIdex == 0xFFFFFFFF)
            myIdex = 0;
        float hurtPercent = myIdex / _bossMaxHp * 100;
        hurtPercent = hurtPercent > 100 ? 100 : hurtPercent;
        _myHurtLabel.text = string.Empty + Math.Round(hurtPercent, 2) + "%";
    }

    /// <summary>
    /// When the scroll view's constrain offset for its lower bound is at most 1 on y after a drag,
    /// the next page of ten is requested; _index 0 becomes 1 and ranks 11 to 20 are asked for.
    /// </summary>
    void OnDragFinished()
    {
        UnityEngine.Vector3 constraints = _hurtScrollView.panel.CalculateConstrainOffset((Vector2)_hurtScrollView.bounds.min, ((Vector2)_hurtScrollView.bounds.min));
        if (constraints.y <= 1)
        {
            _index++;
            UpdateRank(_index * 10 + 1, _index * 10 + 10);
        }
    }

    /// <summary>
    /// Ticks both timers every frame. While the cooldown runs, each time CCalculagraph.Update
    /// returns true the start button reads as a cooldown purchase and _isCDTimes is set; once it
    /// stops, the normal label returns. A stopped countdown empties its label and calls
    /// SetActiveTime every frame, which restarts the countdown when a start or notice time applies.
    /// </summary>
    void Update()
    {
        if (_refurbishTime != null)
        {
            if (_refurbishTime.RUN)
            {
                if (_refurbishTime.Update())
                {
                    _levelCDLabel.text = Language.Get(10826) + _refurbishTime.FormatTimeMS();
                    _startBtnLabel.text = Language.Get(10820);
                    _isCDTimes = true;
                    _levelCDBtnObj.SetActive(true);
                }
            }
            else
            {
                _isCDTimes = false;
                _levelCDBtnObj.SetActive(false);
                _startBtnLabel.text = Language.Get(10240);
                _levelCDLabel.text = string.Empty;
            }
        }

        if (_countdownTime != null)
        {
            if (_countdownTime.RUN)
            {
                if (_countdownTime.Update())
                {
                    if (LimitActivityManage.Instance.DemonActiveType == DemonType.DemonStart)
                    {
                        _demonTimeLabel.text = Language.Get(10821) + _countdownTime.FormatTimeMS();
                    }
                    else if (LimitActivityManage.Instance.DemonActiveType == DemonType.DemonReady)
                    {
                        _demonTimeLabel.text = Language.Get(10822) + _countdownTime.FormatTimeMS();
                    }
                    else
                    {
                        // A countdown still running in the Close state is stopped here.
                        _countdownTime.SetTime(0);
                        _demonTimeLabel.text = string.Empty;
                    }
                }
            }
            else
            {
                _demonTimeLabel.text = string.Empty;
                SetActiveTime();
            }
        }

    }

    /// <summary>
    /// Looks up the entry numbered by the stored purchase counter, cast to byte; with no such
    /// entry, the previous AddAttrBuffer is kept.
    /// </summary>
    public void AddBuffer()
    {
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_WordBossAttFlag))
        {
            Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_WordBossAttFlag] = 0;
        }
        byte currentTiems = (byte)Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_WordBossAttFlag];
        if (!Single<GameConfig>.Instance.m_worldBoss.m_encourageDataDic.ContainsKey(currentTiems))
            return;
        // A copy of the config dictionary is assigned, so clearing AddAttrBuffer leaves that config
        // entry as it is.
        LimitActivityManage.Instance.AddAttrBuffer = new Dictionary<byte, CSkillConfig.CAttributeChange>(Single<GameConfig>.Instance.m_worldBoss.m_encourageDataDic[currentTiems].attChangeDic);
    }

    /// <summary>
    /// Shows str as a popup; with no MessageWindow only the UI state changes.
    /// </summary>
    void Tips(string str)
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.PopupMessage(str);
        }
    }
}
