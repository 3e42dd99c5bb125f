/*
 * Holds the client-side state behind the contract card screens and answers their lookups through a
 * lazily created single instance. The UI type and card ID setters push notices through
 * EventManage, and the card ID setter also loads or drops the 3D model shown in the UI. Other
 * methods combine the account's contract map (CAccountData) with the config tables (GameConfig) to
 * give attributes, skills, transform time, cooldowns and enhance previews. The enhance screen
 * builds _mainCardDic and _needItemDic here, and GetNextData writes _nextLevel and _nextExp for
 * CardInfoItem to read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class ChangeCardDataManage 
{
    GameObject ModelObj;
    Vector3 cachePetPos;    
    /// <summary>
    /// Keyed by card type ID, so only one contract per card type is held; the first one added wins.
    /// </summary>
    Dictionary<ushort, CContractData> _changeCardData;
    public List<CContractData> changeCardList;  //可以换卡的列表
    ushort _cardID;
    ChanageCardUI _chanageCardUI;
    float m_fCurrentCD;
    StrongCardType _strongCardType;
    public Dictionary<byte, CContractData> _sellItemDic;
    /// <summary>
    /// Fodder cards chosen for enhancing, keyed by a byte slot; GetAllStrongCardExp sums their
    /// experience.
    /// </summary>
    public Dictionary<byte, CContractData> _needItemDic;
    public Dictionary<byte, ushort> _mainCardDic;
    /// <summary>
    /// Preview result of GetNextData: the level and leftover experience after eating the fodder
    /// cards.
    /// </summary>
    public byte _nextLevel;
    public uint _nextExp;
    public ChangeCardDataManage()
    {
        _sellItemDic = new Dictionary<byte, CContractData>();
        _needItemDic = new Dictionary<byte, CContractData>();
        _mainCardDic = new Dictionary<byte, ushort>();
        _changeCardData = new Dictionary<ushort, CContractData>();
        changeCardList = new List<CContractData>();
    }
    static ChangeCardDataManage instance = null;
    /// <summary>
    /// Created on first access; every caller shares this one object and its dictionaries.
    /// </summary>
    public static ChangeCardDataManage Instance
    {
        get
        {
            if (instance == null) instance = new ChangeCardDataManage();
            return instance;
        }
    }
    public ChanageCardUI ChanageCardUIType
    {
        get
        {
            return _chanageCardUI;
        }
        set
        {
            // Setting the value it already has sends no notice. Only ContractUI, StrongUI and
            // CardInfo have a panel to notify; other values change the field silently.
            if (_chanageCardUI == value)return;
            _chanageCardUI = value;
            switch (_chanageCardUI)
            {
                case ChanageCardUI.ContractUI:
                    EventManage.Instance.NotfyUI("ContractPanel");
                    break;
                case ChanageCardUI.StrongUI:
                    EventManage.Instance.NotfyUI("StrongPanel");
                    break;
                case ChanageCardUI.CardInfo:
                    EventManage.Instance.NotfyUI("CardInfoPanel");
                    break;
            }
        }
        
    }
    public ushort CardId
    {
        get
        { 
            return _cardID; 
        }
        set
        {
            // A repeat of the current ID skips the reload. LeftPanel is told only when LoadCard
            // started a model load, not for ID 0 or an ID missing from config.
            if (_cardID == value) return;
            this._cardID = value;
            if (LoadCard())
            {
                EventManage.Instance.NotfyUI("LeftPanel");
            }
        }
    }

    /// <summary>
    /// Writes _cardID directly, so unlike the CardId setter it loads no model and sends no notice;
    /// nothing changes when the current contract is not in the account map.
    /// </summary>
    public void SetCardID()
    {
        if (Single<CAccountData>.Instance.m_ContractMap.ContainsKey(Single<CAccountData>.Instance.m_ulCurContractID))
        {
            _cardID = Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID].usCardID;
        }
    }
    /// <summary>
    /// 向数据集合加入卡片
    /// </summary>
    public void AddCardData(CContractData data)
    {
        if (!_changeCardData.ContainsKey(data.usCardID))
        {
            _changeCardData.Add(data.usCardID, data);
        }
    }
    private bool LoadCard()
    {
        // Card ID 0 means no card, so the shown model is removed.
        if (_cardID == 0)
        {
            DestroyCacheModel();
            return false;
        }
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(_cardID))
        {
            Debug.LogError("No K!! = " + _cardID);
            return false;
        }
        ContractData AData = Single<GameConfig>.Instance.m_changeCardDic[_cardID];
        LoadCardModel(AData.Model,AData.UISize);
        return true;
    }
    /// <summary>
    /// The previous model is destroyed before the new load starts. The bundle carries the scale, a
    /// fixed offset of -0.66 on Y and the config's Y rotation, which LoadDoneCallBack applies once
    /// loading ends.
    /// </summary>
    private void LoadCardModel(uint ModleID,float size)
    {
        DestroyCacheModel();
        BundleManager.PartObject PartObj = new BundleManager.PartObject(new CPosBundle { usId = (ushort)ModleID , scale = Vector3.one*size, position = new Vector3(0, -0.66f, 0), rotation = new Vector3(0,Single<GameConfig>.Instance.m_changeCardDic[_cardID].UIRotationY,0)  });
        PartObj.AddMain("H" + ModleID);
        PartObj.StartLoading(LoadDoneCallBack);
    }

    private void LoadDoneCallBack(GameObject GmObj, CBundleBase loader)
    {
        CPosBundle cbundle = loader as CPosBundle;
        // The loaded object is moved to the PET layer and stored in ModelObj so the next
        // DestroyCacheModel can remove it.
        GameMain.Instance.OnChangeModelLayer(GmObj, "PET");
        GmObj.transform.position = cbundle.position;
        GmObj.transform.localEulerAngles = cbundle.rotation;
        GmObj.transform.localScale = cbundle.scale;
        ModelObj = GmObj;
        GmObj.animation.PlayQueued("Idle");
    }
    public void DestroyCacheModel()
    {
        if (ModelObj != null)
        {
            Single<BundleManager>.Instance.DestoryObject(ModelObj);
            ModelObj = null;
        }        
    }

    /// <summary>
    /// 获取卡牌的基础属性
    /// </summary>
    public Dictionary<byte, ushort> GetCardBastAttribute(byte level)
    {
        Dictionary<byte, ushort> bastDic = new Dictionary<byte, ushort>();
        if (!Single<GameConfig>.Instance.m_changeCardAttributeDic.ContainsKey(_cardID))
        {
            Debug.LogError("NO K :" + _cardID);
            return null;
        }
        if (Single<GameConfig>.Instance.m_changeCardAttributeDic[_cardID][level] == null)
        {
            Debug.LogError("level ==  " + level);
            return null;
        }
        bastDic = Single<GameConfig>.Instance.m_changeCardAttributeDic[_cardID][level].BaseAttributeDic;
        return bastDic;
    }

    public Dictionary<byte, ushort> GetCardBastAttribute(ushort id ,byte level)
    {
        Dictionary<byte, ushort> bastDic = new Dictionary<byte, ushort>();
        if (!Single<GameConfig>.Instance.m_changeCardAttributeDic.ContainsKey(id))
        {
            Debug.LogError("NO K :" + id);
            return null;
        }
        if (Single<GameConfig>.Instance.m_changeCardAttributeDic[id][level] == null)
        {
            Debug.LogError("level ==  " + level);
            return null;
        }
        bastDic = Single<GameConfig>.Instance.m_changeCardAttributeDic[id][level].BaseAttributeDic;
        return bastDic;
    }

    /// <summary>
    /// Rebuilds both collections from the account's contract map; the list gets every contract
    /// while the dictionary keeps one per card type.
    /// </summary>
    public void InitData() //从服务器传过来的随从数据
    {
        changeCardList.Clear();
        _changeCardData.Clear();
        var enumerator = Single<CAccountData>.Instance.m_ContractMap.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (!_changeCardData.ContainsKey(enumerator.Current.Value.usCardID))
            {
                _changeCardData.Add(enumerator.Current.Value.usCardID, enumerator.Current.Value);
            }
            changeCardList.Add(enumerator.Current.Value);
        }
    }

    //当前卡牌变身时间
    public float GetCurrentTransTime()
    {
        // Returns 0 when no current contract is set or its card is not configured; otherwise it
        // returns the card's ContractTime.
        if (!Single<CAccountData>.Instance.m_ContractMap.ContainsKey(Single<CAccountData>.Instance.m_ulCurContractID))
        {
            return 0;
        }
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID].usCardID))
        {
            Debug.LogError("No K!! = " + Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID].usCardID);
            return 0;
        }
        ContractData Adata = Single<GameConfig>.Instance.m_changeCardDic[Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID].usCardID];
        return Adata.ContractTime;
    }

    /// <summary>
    /// 获取当前装备卡片的属性（包括基础与额外）
    /// </summary>
    public Dictionary<byte, ushort> GetCurrentAttribute(byte level = 255)
    {
        // 255 is the default and means use the current contract: its one-based level is clamped to
        // the row count and made zero-based, so level 5 in a 10-row table gives row 4.
        if (level == 255)
        {
            var data = ChangeCardDataManage.Instance.GetItemData(Single<CAccountData>.Instance.m_ulCurContractID);
            if (data == null)
            {
                Debug.LogError("CardKey is null: " + Single<CAccountData>.Instance.m_ulCurContractID);
                return new Dictionary<byte, ushort>();
            }
            level = data.ucLevel;
            if (level>=Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count)
            {
                level = (byte)Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count;
            }
            level--;
        }

        Dictionary<byte, ushort> attributeDic = new Dictionary<byte, ushort>();
           
        // Rows are read for the manager's _cardID, while the default level above comes from the
        // current contract's own card.
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(_cardID))
        {
            return attributeDic;
        }
 
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(_cardID))
        {
            Debug.LogError("NO K :" + _cardID);
            return attributeDic;
        }
        if (!Single<GameConfig>.Instance.m_changeCardAttributeDic.ContainsKey(_cardID))
        {
            Debug.LogError("NO K :" + _cardID);
            return attributeDic;
        }
        // A row index past the end yields an empty dictionary instead of an exception.
        if (level >= Single<GameConfig>.Instance.m_changeCardAttributeDic[_cardID].Count)
        {
            return attributeDic;
        }
        if (Single<GameConfig>.Instance.m_changeCardAttributeDic[_cardID][level] == null)
        {
            Debug.LogError("level ==  " + level);
            return attributeDic;
        }
        // Base attributes go in first and extra ones only fill keys not yet present, so base wins
        // on a clash: base {1:100} and extra {1:50, 2:30} give {1:100, 2:30}.
        attributeDic = new Dictionary<byte, ushort>(GetCardBastAttribute(level));
        var enumerator = Single<GameConfig>.Instance.m_changeCardAttributeDic[_cardID][level].ExtraAttributeDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (attributeDic.ContainsKey(enumerator.Current.Key))
            { }
            else
            {
                attributeDic.Add(enumerator.Current.Key, enumerator.Current.Value);
            }
        }
        return attributeDic;
    }

    /// <summary>
    /// Same merge as GetCurrentAttribute but for any card ID and a given zero-based row; ID 0 gives
    /// an empty dictionary.
    /// </summary>
    public Dictionary<byte, ushort> GetCardAttribute(ushort id, byte level)
    {

        Dictionary<byte, ushort> attributeDic = new Dictionary<byte, ushort>();
        if (id == 0)
        {
            return attributeDic;
        }
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(id))
        {
            Debug.LogError("NO K :" + id);
            return attributeDic;
        }
        if (!Single<GameConfig>.Instance.m_changeCardAttributeDic.ContainsKey(id))
        {
            Debug.LogError("NO K :" + id);
            return attributeDic;
        }
        if (level >= Single<GameConfig>.Instance.m_changeCardAttributeDic[id].Count)
        {
            return attributeDic;
        }
        attributeDic = new Dictionary<byte, ushort>(GetCardBastAttribute(id,level));
        var enumerator = Single<GameConfig>.Instance.m_changeCardAttributeDic[id][level].ExtraAttributeDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (attributeDic.ContainsKey(enumerator.Current.Key))
            { }
            else
            {
                attributeDic.Add(enumerator.Current.Key, enumerator.Current.Value);
            }
        }
        return attributeDic;
    }

    /// <summary>
    /// 获取当前技能列表
    /// </summary>
    public List<ushort> GetCurrentSkillList()
    {
        List<ushort> skillList = new List<ushort>();
        if (Single<CAccountData>.Instance.m_ulCurContractID == 0)
        {
            return skillList;
        }
        if (!Single<CAccountData>.Instance.m_ContractMap.ContainsKey(Single<CAccountData>.Instance.m_ulCurContractID))
        {
            return skillList;
        }
        CContractData data = Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID];
        if (!Single<GameConfig>.Instance.m_changeCardDic.ContainsKey(data.usCardID))
        {
            return skillList;
        }

        // All four skill slots are added in order, including slots whose configured ID is 0.
        skillList.Add((ushort)Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill01);
        skillList.Add((ushort)Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill02);
        skillList.Add((ushort)Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill03);
        skillList.Add((ushort)Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill04);
        return skillList;
    }

    /// <summary>
    /// Gives the first contract skill of the current contract's card, or 0 when no current contract
    /// is set or it is missing from the account map.
    /// </summary>
    public ushort GetCurrentTransSkillID()
    {
        if (Single<CAccountData>.Instance.m_ulCurContractID == 0)
        {
            return 0;
        }
        if (!Single<CAccountData>.Instance.m_ContractMap.ContainsKey(Single<CAccountData>.Instance.m_ulCurContractID))
        {
            return 0;
        }
        CContractData data = Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID];
        if (!Single<CAccountData>.Instance.m_ContractMap.ContainsKey(data.uLIndex))
        { 
            return 0; 
        }
        ushort id = (ushort)Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].ContractSkill01;
        return id;
    }

    /// <summary>
    /// Same lookup as GetCurrentTransSkillID but returns the card's HeroID.
    /// </summary>
    public ushort GetCurrentTransHeroID()
    {
        if (Single<CAccountData>.Instance.m_ulCurContractID == 0)
        {
            return 0;
        }
        if (!Single<CAccountData>.Instance.m_ContractMap.ContainsKey(Single<CAccountData>.Instance.m_ulCurContractID))
        {
            return 0;
        }
        CContractData data = Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID];
        if (!Single<CAccountData>.Instance.m_ContractMap.ContainsKey(data.uLIndex))
        {
            return 0; 
        }
        ushort id = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].HeroID;
        return id;
    }

    /// <summary>
    /// 使用场景里面的卡牌
    /// </summary>
    public void  UseCard()
    {        
        if (!Single<CAccountData>.Instance.m_ContractMap.ContainsKey(Single<CAccountData>.Instance.m_ulCurContractID))
        {
            return;
        }
        DateTime dataTime = new DateTime(GameGlobal.Now.Year, GameGlobal.Now.Month,GameGlobal.Now.Day,GameGlobal.Now.Hour,GameGlobal.Now.Minute,GameGlobal.Now.Second);
        CContractData data =  Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID];
        // Cards with PublicCD 0 keep their own stamp in uiCD; others share the account's
        // m_uiContractCommCD, which AllCardItem reads the same way.
        if (Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].PublicCD == 0)  //独立CD
        {            
            uint times = Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].CDTime;
            DateTime convertTimer = GameGlobal.ConvertDateTime(data.uiCD);
            // The seconds elapsed since the stored stamp are added to it before the CD time: a
            // stamp of 1000 that lies 40 seconds in the past, with CDTime 60, becomes 1100.
            uint newTime = data.uiCD + (uint)(GameGlobal.Now - convertTimer).TotalSeconds + times;
            Debug.Log("newTime = " + newTime);
            Single<CAccountData>.Instance.m_ContractMap[Single<CAccountData>.Instance.m_ulCurContractID].uiCD = newTime;
        }
        else //公共CD
        {
            uint timer = Single<CAccountData>.Instance.m_uiContractCommCD;
            DateTime convertTimer = GameGlobal.ConvertDateTime(timer);
            // For public CD the added length is the PublicCD value itself, not CDTime.
            uint newTime = timer + Single<GameConfig>.Instance.m_changeCardDic[data.usCardID].PublicCD + (uint)(GameGlobal.Now - convertTimer).TotalSeconds ;
            Single<CAccountData>.Instance.m_uiContractCommCD = newTime;

        }
        // The local stamp is updated before the request is sent and before GameMain restarts its
        // card timer.
        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_MOD_CONTRACT_CARD_CD);
        packet.SendMsgToServer(true, 10);
      
        GameMain.Instance.SetCardTime();
             
    }

    public float GetCurrentCD()
    {
        if (GameMain.Instance.cardCDTime == null)
        {
            return 0;
        }
        // Returns the timer's seconds only on calls where its Update reports true; a stopped timer
        // and all other calls give 0.
        if (GameMain.Instance.cardCDTime.RUN)
        {        
            if (GameMain.Instance.cardCDTime.Update())
            {
                return GameMain.Instance.cardCDTime.Second;
            }
        }     
        return 0;
    }

    /// <summary>
    /// State 2 or the combined state 6 counts as equipped.
    /// </summary>
    public bool isEquip(CContractData data)
    {       
        byte EquipAndLock = 6;
        if (data == null) return false;
        if (data.ucState == 2 || data.ucState == EquipAndLock)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// State 4 or the combined state 6 counts as locked.
    /// </summary>
    public bool isLock(CContractData data)
    {
        byte EquipAndLock = 6;
        if (data == null) return false;
        if (data.ucState == 4 || data.ucState == EquipAndLock)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 强化卡片:用卡片经验添加少量经验值
    /// </summary>
    public void AddExp(byte k , uint exp)
    {
        // k is the contract key for the lookup, and a missing contract adds exp to zero. The total
        // and k then go to UpdateExp.
        CContractData data = GetItemData(k);
        uint qExp  =  data == null ? exp : data.uiExp + exp;
        UpdateExp(k, qExp);
    }
    /// <summary>
    /// 强化卡片:用卡片直接更新卡片数据
    /// </summary>
    public void UpdateExp(byte k, uint exp)
    { 
        if (exp < 0)
        {
            _changeCardData.Remove(_cardID);
        }
        else
        {
            // _cardID must already be a key of _changeCardData, or the indexer throws; k is
            // written as the level.
            _changeCardData[_cardID].ucLevel = k;
            _changeCardData[_cardID].uiExp = exp;
        }      
    }

    /// <summary>
    /// 根据卡片key 获得卡片数据
    /// </summary>
    public CContractData GetItemData(ulong k)
    {
        // A missing key logs a warning and returns null, so callers must check the result.
        CContractData data=null;
        if (!Single<CAccountData>.Instance.m_ContractMap.TryGetValue(k,out data))
        {
            Debug.LogWarning("CardKey is null: " + k);
        }
        return data;
    }
    public StrongCardType ChoiceStrongCardType
    {
        get
        {
            return _strongCardType;
        }
        set
        {
            _strongCardType = value;
        }
    }
    /// <summary>
    /// 强化卡牌，添加卡片
    /// </summary>
    public void AddStrongCardList(byte k, CContractData v)
    {
        // While more than five cards are held, a call removes slot k instead of adding; otherwise
        // a slot that is already taken keeps its first card.
        if (_needItemDic.Count > 5)
        {
            _needItemDic.Remove(k);
            return;
        }
        if (!_needItemDic.ContainsKey(k))
        {
            _needItemDic.Add(k,v);
        }       
    }
    /// <summary>
    /// 强化卡牌，添加主卡牌卡片
    /// </summary>
    public void AddStrongMainCard(byte k, ushort v)
    {
        // Only the first card for a slot is kept; the click handler clears this dictionary before
        // adding a new main card.
        if (!_mainCardDic.ContainsKey(k))
        {
            _mainCardDic.Add(k, v);
        }
    }
    public void GetNextData(uint eatExp , CContractData cdata)
    {
        CContractData data = cdata;
        if (data == null)return;

        // The preview starts at the card's one-based level with its current exp plus the eaten
        // exp, and spends row level-1's LevelUpExp per level gained. For example, level 1 with 30
        // exp eating 100, with rows needing 100 then 200: 130 pays 100 to reach level 2, 30 is
        // below 200, so _nextLevel is 2 and _nextExp is 30.
        _nextLevel = 0;
        _nextExp = 0;
        uint tmpExp = eatExp + data.uiExp;
        byte level = data.ucLevel;
        bool findInfo = true;
        while (findInfo)
        {
            if (tmpExp < Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID][level - 1].LevelUpExp)
            {
                findInfo = false;
                break;
            }
            // Reaching the row count stops the loop at max level, with the level set to the row
            // count.
            if (level >= Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count)
            {
                findInfo = false;
                level = (byte)Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count;
                break;                
            }

            tmpExp -= Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID][level - 1].LevelUpExp;
            level++;
        }
        // At max level the leftover exp is dropped and the preview shows 0.
        if (level >= Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count)
        {
            _nextLevel = (byte)Single<GameConfig>.Instance.m_changeCardAttributeDic[data.usCardID].Count;
            _nextExp = 0;
        }
        else
        {
            _nextLevel = level;
            _nextExp = tmpExp;
        }
    }

    /// <summary>
    /// The row index comes from the current contract's level minus one, but the table is that of
    /// the cardID passed in.
    /// </summary>
    public ContractAttributeData GetCurrentCardAttribute(ushort cardID)
    {
        ContractAttributeData bastDic = null;
        byte level =(byte)( GetItemData(Single<CAccountData>.Instance.m_ulCurContractID).ucLevel - 1);
        if (!Single<GameConfig>.Instance.m_changeCardAttributeDic.ContainsKey(cardID))
        {
            Debug.LogError("No CardID !! = " + cardID);
            return bastDic;
        }
        bastDic = Single<GameConfig>.Instance.m_changeCardAttributeDic[cardID][level];
        return bastDic;
    }

    /// <summary>
    /// Looks up the contract by key each time and returns the attribute row for its level minus
    /// one.
    /// </summary>
    public ContractAttributeData GetCardAttribute(ulong uIndex)
    {
        ContractAttributeData bastDic = null;
        byte level = (byte)(GetItemData(uIndex).ucLevel - 1);
        if (!Single<GameConfig>.Instance.m_changeCardAttributeDic.ContainsKey(GetItemData(uIndex).usCardID))
        {
            Debug.LogError("No CardID !! = " + GetItemData(uIndex).usCardID);
            return bastDic;
        }
        bastDic = Single<GameConfig>.Instance.m_changeCardAttributeDic[GetItemData(uIndex).usCardID][level];
        return bastDic;
    }

    /// <summary>
    /// 获得所有被吃掉卡片的总经验 用于计算
    /// </summary>
    public uint GetAllStrongCardExp()
    {
        // Each fodder card gives the EnhanceExp of its level row plus its stored exp; two cards
        // with EnhanceExp 50 and exp 10 and 0 give 110.
        uint exp = 0;
        var enumerator = _needItemDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ContractAttributeData data = GetCardAttribute(enumerator.Current.Value.uLIndex);
            exp +=data.EnhanceExp+ enumerator.Current.Value.uiExp;
        }
        exp=Math.Max(exp, 0);
        return exp;
    }

    /// <summary>
    /// Walks every level row in order and subtracts each LevelUpExp that still fits; a row that
    /// does not fit is skipped while later rows can still be subtracted. For example, 250 with rows
    /// 100, 200, 50 gives 150, then skips 200, then ends at 100.
    /// </summary>
    public uint GetExpBarVar(ushort cardID, uint levelExp,byte level)
    {
        if(!Single<GameConfig>.Instance.m_changeCardAttributeDic.ContainsKey(cardID))
        {
            Debug.LogError("cardID == null" + cardID);
            return 0;
        }
        uint exp = levelExp;
        
        var enumerator = Single<GameConfig>.Instance.m_changeCardAttributeDic[cardID].GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (exp >= enumerator.Current.LevelUpExp)
            {
                exp -= enumerator.Current.LevelUpExp;
            }
        }

        Debug.Log("expvar = " + exp);
        return exp;
    }
  
}
