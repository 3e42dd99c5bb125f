/*
 * Holds the client's copy of the logged-in character's account: coins, items, equipment, pets,
 * tasks, chapter stars, friends, shop and event counters. Deserialize fills it from the server's
 * login message one field at a time, after OnLogout has wiped the previous session. It then either
 * sends the character into the city or, while the story-finished event bit is unset, swaps in a
 * guide loadout. That loadout stays in place, with the real data kept in Player and tempPetDic,
 * until ResetPlayerInfo restores it. Later handlers change the state through small add, sub and
 * set helpers that also refresh any open windows. GetPlayerInfo folds hero, gear, suit, pet,
 * guild, fashion, artifact, title, magic array, blood and wing bonuses into one attribute value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CAccountData : IS2C
{
    /// <summary>
    /// Returns the shared object kept by Single&lt;CAccountData&gt;. Many methods below read fields
    /// through this property rather than through this, so they agree with their own fields only
    /// when called on that shared object.
    /// </summary>
    public static CAccountData Instance { get { return Single<CAccountData>.Instance; } }
    /// <summary>
    /// Coin kinds, in the order of the m_CoinArray slots and of the names in m_strCoinName.
    /// eCT_CoinTypeMax is a count, not a coin: it sizes m_CoinArray and bounds the coin loop in
    /// Deserialize, so adding a member changes how many coins the login read expects.
    /// </summary>
    public enum eCoinType
    {
        eCT_Gold,
        eCT_Gem,

        eCT_ArenaPoints,

        eCT_GuildActivity,

        eCT_CourageShop,
        eCT_DreamStone,
        eCT_LotteryPoints,
		eCT_Crystal,
		eCT_Feather,
        eCT_CoinTypeMax,
    }

    public enum eCoinMax
    {
        Coin_Three = 3,
    }

    public enum eSkillMax
    {
        eSkillMax = 18,
    }

    public uint m_uiPTID = 0;
    public string m_stZoneName;
    public uint m_uiAccountID = 0;
    public uint m_uiCharID = 0;
    public ushort m_usRoleID = 0;
    public byte m_ucLevel = 0;
    public ushort m_usDodgeSkillID = 0;
    public string m_stNickName;
    public eAuto autoState;

    public string m_strDnyUserID;
	/// <summary>
	/// Starts at 1000 until login overwrites it. GetCombatValue returns it as received, without
	/// computing it from attributes.
	/// </summary>
	public uint m_uiBattleValue = 1000;
    public ushort m_usActivityValue = 0;

    public ushort m_usLiveness = 0;
    public uint m_uiExp = 0;
    /// <summary>
    /// Server clock at login, in unix seconds. Deserialize converts it into LoginDateTime.
    /// </summary>
    public uint ServerUnixTime = 0;
    public DateTime LoginDateTime = new DateTime();
    public DateTime FirstLoginDateTime = new DateTime();
    public uint m_uiGuildID = 0;
	public ushort m_usFashionWeaponID = 0;
	public ushort m_usFashionClothesID = 0;
	public ushort m_usFashionSuitID = 0;
	public byte m_btSkinID = 0;
	public ushort m_usWingID = 0;
	public Dictionary<ushort, CFashionSkinType> m_FashionDataMap = new Dictionary<ushort, CFashionSkinType>();
	public ushort m_ArtifactId = 0;
    public Dictionary<ushort, byte> m_ArtifactDic = new Dictionary<ushort, byte>();
    public uint m_ArtifactEnergy = 0;
    public byte m_ucTreeLevel = 0;
    public uint m_uiTreeExp = 0;
    public eNameColor nameColor;
    public byte m_MagicArrayLevel = 0;
    public uint m_MagicArrayExp = 0;
    public Dictionary<ushort, CArtifactData> m_ArtifactDataDic = new Dictionary<ushort, CArtifactData>();
	public ushort m_usContractCardID = 0;
	public ulong m_ulCurContractID = 0;
	public uint m_uiContractCommCD = 0;
	public Dictionary<string, ushort> m_FashionWeaponDic = new Dictionary<string, ushort>();
	public Dictionary<string, ushort> m_FashionClothDic = new Dictionary<string, ushort>();

	public uint m_uiCourage = 0;
    public uint m_uiDreamStone = 0;
    public uint m_uiLotteryPoint = 0;
    public uint m_uiBeforeLotteryPoint = 0;
    string[] _m_strCoinName = null;
    /// <summary>
    /// The array is built on the first read and cached, so later reads reuse the same strings. It
    /// holds one name per coin kind before eCT_CoinTypeMax, in eCoinType order, because AddCoin
    /// indexes it by (int)coinType.
    /// </summary>
    public string[] m_strCoinName
    {
        get
        {
            if (_m_strCoinName == null)
            {
                _m_strCoinName = new string[] {
                    Language.Get("20116"),
                    Language.Get("20117"),
                    Language.Get("20118"),
                    Language.Get("10905"),
					Language.Get("20120"),
					Language.Get("20121"),
					Language.Get("20122"),
                    Language.Get("21045"),
                    Language.Get("21046"),
                };
            }
            return _m_strCoinName;
        }
    }

    public byte m_ucVIPLevel = 0;
    public uint m_uiVIPPoints = 0;
    public UInt64 m_ulVIPFlag = 0;

    //月卡剩余时间戳
    public DateTime m_MonthlyTime = new DateTime();

    public DateTime m_WeekTime = new DateTime();

    public uint uiSignInfo = 0;
    public ushort usEventIdx = 0;
    public ushort usAssembleIdx = 0;
    /// <summary>
    /// Bit set of finished events. IsEventFinished tests the bit numbered by the EventID, and
    /// Deserialize forces the 64 bit on when GameGlobal.IsOpenStory is set.
    /// </summary>
    public uint m_uiEventFlag = 0;
    public byte m_usCurTitleID = 0;
    public byte m_btArenaPlayCount = 0;
    public byte m_ucTowerLevel = 0;
    public byte m_ucTowerIndexInLevel = 0;

    public List<SMsgS2CGuildMemberData> m_GuildMemberTipsList;
    public SMsgS2CGuildMemberData m_selfMemberData;
    public CGuildInfo m_selfGuildInfo;
    public List<SMsgS2CRobbedInfo> m_listGuildApplyTip;
    public List<uint> m_applyGuildList;
    public byte mb;
    public uint batID;
    public uint contrID;
    public uint m_uiConTime;
    public byte m_ucSendFriendshipPoints;
    public byte m_ucRecvFriendshipPoints;
    public uint m_uiPvpScroce;
    public ushort m_usLadderIntegral;
    public ushort m_usTowerCount;
    public ushort useArenaCount;
    public int m_iCurrentChapter;
    public int m_iGuideProcess;
    public bool m_isInFriendList;

    public GameObject Clothes;
    public GameObject FashionWings;
    public GameObject LeftHand;
    public GameObject RightHand;
    public Transform FashionWingsRoot;
    public Transform LeftHandRoot;
    public Transform RightHandRoot;

    /// <summary>
    /// Setting flags that setSystem fills from PlayerPrefs, in the order of the keys it is given.
    /// getSystemInfo and changeSystem index it by (int)sysType.
    /// </summary>
    public bool[] isSystem;
    public bool bIsFirstLogin;
    public bool bIsDailyFirstLogin;
    /// <summary>
    /// Backup of the real character's hero, looks, skills, level, equipment and artifact. It is
    /// taken when Deserialize switches to the guide loadout, and tempPetDic holds the real pets.
    /// ResetPlayerInfo copies both back and sets them to null.
    /// </summary>
    public CArenaMember Player;
    public Dictionary<ushort, CPetData> tempPetDic;
    public uint currentPvpWin;
    public uint ChangeCardCD;
    public CLimitLottery m_LimitLotteryInfo;
    /// <summary>
    /// Pending item-gained popups, keyed by item display name. AddItem adds counts here, and
    /// PopUpAddItemMsg shows the entries and empties the map.
    /// </summary>
    private Dictionary<string, ushort> m_AddItemDic = new Dictionary<string, ushort>();

    public List<ushort> currentPetID = new List<ushort>();
    public Dictionary<ushort, ushort> m_WingDic = new Dictionary<ushort, ushort>();

    public bool IsSelectFirst { get; set; }
    public bool IsFirstGame { get; set; }

    /// <summary>
    /// Puts the bracketed hex color tag for nameColor in front of the stored nickname. An unlisted
    /// color returns the bare nickname, whereas SetNameColor falls back to white.
    /// </summary>
    public string NickName
    {
        get
        {
            switch (nameColor)
            {
                case eNameColor.eNC_White:
                    return "[ffffff]" + m_stNickName;
                case eNameColor.eNC_Green:
                    return "[00ff24]" + m_stNickName;
                case eNameColor.eNC_Blue:
                    return "[37c4ff]" + m_stNickName;
                case eNameColor.eNC_Purple:
                    return "[f837ff]" + m_stNickName;
                case eNameColor.eNC_Orange:
                    return "[ffc000]" + m_stNickName;
                case eNameColor.eNC_Red:
                    return "[e40000]" + m_stNickName;
                default:
                    return m_stNickName;
            }
        }

    }
    public uint ArtifactEnergy
    {
        get { return m_ArtifactEnergy; }
    }

    /// <summary>
    /// One balance per coin kind, indexed by (int)eCoinType. For an enum, GetHashCode yields its
    /// underlying value, so the length equals eCT_CoinTypeMax.
    /// </summary>
    public uint[] m_CoinArray = new uint[eCoinType.eCT_CoinTypeMax.GetHashCode()];

    /// <summary>
    /// Unique keys of the worn equipment, one per slot. A key of 0 means an empty slot. Every
    /// nonzero key must exist in m_EquipMap, or GetPlayerInfo returns 0.
    /// </summary>
    public ulong[] m_EquipKeyArray = new ulong[GameGlobal.EquipMax];

    /// <summary>
    /// Every owned piece of equipment, worn or not, keyed by its 64-bit key.
    /// </summary>
    public Dictionary<ulong, CEquipData> m_EquipMap = new Dictionary<ulong, CEquipData>();
    /// <summary>
    /// Suit id of each slot's equipment. GetPlayerInfo and IsMeetSuitCount count how many slots
    /// share an id.
    /// </summary>
    public ushort[] m_SuitArray = new ushort[GameGlobal.EquipMax];
    public Dictionary<ushort, ushort> m_ItemMap = new Dictionary<ushort, ushort>();
	public List<ushort> m_SkillArray = new List<ushort>();

    public Dictionary<ushort, CPetsData> m_PetsDic = new Dictionary<ushort, CPetsData>();
    public Dictionary<ushort, CPetData> m_PetDataDic = new Dictionary<ushort, CPetData>();

    /// <summary>
    /// Per-chapter flag words for normal chapters; m_SeniorStarList holds the same for elite
    /// chapters. Star bits lie below eStarChestBitStart, and GetChestStatus reads chest n at bit 28
    /// + n. The list index is the chapter index, and the setters only append the next chapter in
    /// order.
    /// </summary>
    List<uint> m_ChapterStarList = new List<uint>();
    List<uint> m_SeniorStarList = new List<uint>();
    public Dictionary<ushort, CPetMines> m_MinesMap = new Dictionary<ushort, CPetMines>();

    public Dictionary<byte, List<ushort>> m_TaskInHand = new Dictionary<byte, List<ushort>>();
    public Dictionary<byte, List<ushort>> m_TaskComplete = new Dictionary<byte, List<ushort>>();
    public Dictionary<byte, List<ushort>> m_TaskFinished = new Dictionary<byte, List<ushort>>();
    /// <summary>
    /// Task progress per task group, where each inner key is a task-complete type. GetTaskProcess
    /// returns the value from the first group that holds the type.
    /// </summary>
    public Dictionary<byte, Dictionary<ushort, uint>> m_TaskProcess = new Dictionary<byte, Dictionary<ushort, uint>>();
	public ushort m_CurrentPlotTaskID = 0;

    public CGift SmallGiftBox = new CGift();
    public CGift BigGiftBox = new CGift();
    public CGift HunxiaBox = new CGift();

    public bool bIsLevelup = false;
    /// <summary>
    /// Filled at login by each shop's position in the message, not by an id carried in the message.
    /// </summary>
    public CShopInfo[] m_ShopInfoArray = new CShopInfo[eShopType.eST_MAX.GetHashCode()];
    public Dictionary<ushort, uint> m_ShopBuyStateDic = new Dictionary<ushort, uint>();
    public Dictionary<byte, byte> m_BuyCountMap = new Dictionary<byte, byte>();
    public Dictionary<ushort, ushort> m_VipShopSoldMap = new Dictionary<ushort, ushort>();
    public Dictionary<ushort, uint> m_TotalCountMap = new Dictionary<ushort, uint>();
    public Dictionary<ushort, byte> m_BossLayerReward = new Dictionary<ushort, byte>();

    public Dictionary<ushort, byte> m_EctypeCountMap = new Dictionary<ushort, byte>();
    public Dictionary<ushort, byte> m_EctypeEvaluateMap = new Dictionary<ushort, byte>();
    public Dictionary<ushort, byte> m_SevenDaysMap = new Dictionary<ushort, byte>();
    public Dictionary<ushort, ushort> m_RobCountMap = new Dictionary<ushort, ushort>();
    public Dictionary<byte, uint> m_NickMap = new Dictionary<byte, uint>();
    public Dictionary<byte, CBloodData> m_BloodDic = new Dictionary<byte, CBloodData>();

	public Dictionary<byte, byte> m_MagicArraySkillDic = new Dictionary<byte, byte>();

    public Dictionary<uint, SFriendInfo> FriendList = new Dictionary<uint, SFriendInfo>();
    public Dictionary<uint, CRecentlyLinkmenInfo> m_RecentlyLinkmanDic = new Dictionary<uint, CRecentlyLinkmenInfo>();
    public List<uint> m_RecentlyLinkmanList = new List<uint>();
    public Dictionary<uint, SMsgS2CFriendTip> m_InviteFriendDic = new Dictionary<uint, SMsgS2CFriendTip>();
    public Dictionary<uint, byte> m_ExpeditionInvitedMap = new Dictionary<uint, byte>();
    public Dictionary<uint, SMsgS2CFriendTip> FriendTipList = new Dictionary<uint, SMsgS2CFriendTip>();
    public Dictionary<uint, SMsgS2CFriendTip> ApplyFriendDic = new Dictionary<uint, SMsgS2CFriendTip>();
    public Dictionary<uint, byte> RecommendFriendDic = new Dictionary<uint, byte>();
    public List<ushort> m_listGuildSkillId = new List<ushort>();
    public Dictionary<ushort, uint> m_GuildCountMap = new Dictionary<ushort, uint>();
    public bool bShowApplyMessage = true;
    /// <summary>
    /// A bit mask per reward-activity type. SetBonusState writes it and GetBonusState tests single
    /// bits of it.
    /// </summary>
    public AdaptorDic<uint, uint> m_BonusDic = new AdaptorDic<uint, uint>();
    public Dictionary<ushort, Dictionary<ushort, uint>> m_OperateEventDic = new Dictionary<ushort, Dictionary<ushort, uint>>();
    /// <summary>
    /// The realtime second of the last activity tick. It is -1 before login and after OnLogout, and
    /// IsUpdateActivity then does nothing.
    /// </summary>
    public int m_iActivityClock = -1;
    public Dictionary<ushort, int> First7Dic = new Dictionary<ushort, int>();
    public List<ushort> m_GetPetList = new List<ushort>();
    /// <summary>
    /// Per-slot equipment objects. Deserialize fills them with blank CEquipData objects, and the
    /// guide branch then replaces them with preset pieces.
    /// </summary>
    public CEquipData[] m_EquipArray = new CEquipData[GameGlobal.EquipMax];
    public bool _bFirstOpenContract = true;
    /// <summary>
    /// History of gold messages. SetGoldList keeps at most GameGlobal.GoldDescCount entries by
    /// dropping the oldest one.
    /// </summary>
    public LinkedList<string> GoldList = new LinkedList<string>();
    public List<uint> CharacterIDList = new List<uint>();
    public Dictionary<ushort, byte> m_BackNewAdd = new Dictionary<ushort, byte>();
    public Dictionary<byte, CMagicContainer> m_MagicContainerDic = new Dictionary<byte, CMagicContainer>();
    public Dictionary<uint, uint> m_EventPhaseDic = new Dictionary<uint, uint>();
    public bool bIsFirstInCity = true;
    public Dictionary<byte, COnlineGiftInfo> m_onlineGiftInfoDic = new Dictionary<byte, COnlineGiftInfo>();

	public bool isExitArena = false;
    public byte m_defaultRoleIndex = 0;

	public Dictionary<ulong, CContractData> m_ContractMap = new Dictionary<ulong, CContractData>();
	public byte m_ChapterIndex = 0;
    public byte m_MapPointIndex = 0;
	/// <summary>
	/// Chooses between the normal and elite star lists for the chapter helpers. Most of them handle
	/// only Normal and Elite; any other value leaves their list null.
	/// </summary>
	public EctypeType ectypeType = EctypeType.Normal;

    public List<ushort> NewStageFinishList = new List<ushort>();

    public ushort m_PointIndex = 0;
    public uint m_selectAreaIndex = 0;

    public float m_OnlineGiftStartTime = 0f;
    public float m_LoginTime = 0;

    public bool FromGodWeapon;

    /// <summary>
    /// Reads the login message. Each Deserialize or Pop call consumes the next field, so the order
    /// of reads must match the server's layout exactly. Adding, removing or reordering a single
    /// read shifts every field after it.
    /// </summary>
    public void Deserialize(CMsg Msg)
    {
        // Clears the previous session first. Several loops below fill dictionaries with Add, which
        // throws on a key that is already present, so a second login without this reset would fail
        // partway through.
        OnLogout();
        Single<CAccountData>.Instance.bIsFirstInCity = true;
        m_uiAccountID = Msg.GetID();
        // An extra value of 2 sets both flags and 1 sets only the daily flag; 0 sets neither.
        bIsDailyFirstLogin = Msg.GetMsgExtra() > 0;
        bIsFirstLogin = Msg.GetMsgExtra() == 2;
        Msg.Deserialize(ref ServerUnixTime);
        // The value is read and dropped only to keep the read position aligned. The other bare
        // PopU32 and PopU16 calls below do the same.
        Msg.PopU32();
        Msg.Deserialize(ref m_btArenaPlayCount);
        Msg.Deserialize(ref m_ucLevel);
        Msg.Deserialize(ref m_ucVIPLevel);
        Msg.Deserialize(ref m_uiVIPPoints);
        Msg.Deserialize(ref m_ulVIPFlag);
        Msg.PopU32();
        uint monthlyTime = 0;
        Msg.Deserialize(ref monthlyTime);
        uint weekTime = Msg.PopU32();
        Msg.Deserialize(ref m_usRoleID);
        Msg.Deserialize(ref m_usActivityValue);
        Msg.Deserialize(ref m_usLiveness);
        Msg.Deserialize(ref m_ucSendFriendshipPoints);
        Msg.Deserialize(ref m_ucRecvFriendshipPoints);
        Msg.Deserialize(ref m_usLadderIntegral);
        Msg.Deserialize(ref m_usFashionWeaponID);
        Msg.Deserialize(ref m_usFashionClothesID);
        Msg.Deserialize(ref m_usWingID);
        // The suit id and skin color are not sent; they come from the config of the fashion weapon
        // just read.
        CFashion fashion = Single<GameConfig>.Instance.GetFashionInfo(m_usFashionWeaponID);
        m_usFashionSuitID = fashion.usSuitId;
        m_btSkinID = fashion.btColorType;
        Msg.Deserialize(ref m_uiExp);
        Msg.Deserialize(ref m_uiBattleValue);
        // The coins arrive in eCoinType order, one value per slot.
        for (int i = 0; i < (int)eCoinType.eCT_CoinTypeMax; i++)
        {
            Msg.Deserialize(ref m_CoinArray[i]);
        }
        // The nickname is read after the coins, so the coin count must match the server exactly.
        Msg.Deserialize(ref m_stNickName);
        for (int i = 0; i < GameGlobal.EquipMax; i++)
        {
            Msg.Deserialize(ref m_EquipKeyArray[i]);
        }
        Msg.Deserialize(ref m_ItemMap);
        Msg.Deserialize(ref m_SkillArray);
        Msg.Deserialize(ref m_ChapterStarList);

        uint boxSeconds = 0;
        Msg.Deserialize(ref SmallGiftBox.ucCounts);
        Msg.Deserialize(ref SmallGiftBox.ucTotal);
        Msg.Deserialize(ref boxSeconds);
        // The box timer arrives as remaining seconds and becomes a deadline on Unity's realtime
        // clock. For example, 300 seconds received at 120.5 s since startup gives fTimeup 420.5.
        // One boxSeconds variable is reused for all three boxes.
        SmallGiftBox.fTimeup = Time.realtimeSinceStartup + boxSeconds;
        Msg.Deserialize(ref BigGiftBox.ucCounts).Deserialize(ref BigGiftBox.ucTotal).Deserialize(ref boxSeconds);
        BigGiftBox.fTimeup = Time.realtimeSinceStartup + boxSeconds;
        Msg.Deserialize(ref HunxiaBox.ucCounts).Deserialize(ref HunxiaBox.ucTotal).Deserialize(ref boxSeconds);
        HunxiaBox.fTimeup = Time.realtimeSinceStartup + boxSeconds;

        ushort count = Msg.PopU16();
        // Each pet is read in full so the stream stays aligned, but a pet whose id is 0 is not
        // stored.
        for (ushort i = 0; i < count; i++)
        {
            ushort petKey = Msg.PopU16();
            CPetData petData = new CPetData(Msg);
            if (petData.usPetID != 0)
            {
                m_PetDataDic.Add(petKey, petData);
            }
        }
        Msg.Deserialize(ref currentPetID);
        // Each chained Deserialize returns the message, so the chain reads its fields left to
        // right under the same layout rule.
        Msg.Deserialize(ref m_uiEventFlag).Deserialize(ref m_TaskInHand).Deserialize(ref m_TaskComplete).Deserialize(ref m_TaskFinished).Deserialize(ref m_TaskProcess).Deserialize(ref m_EctypeCountMap).Deserialize(ref m_ucTowerLevel).Deserialize(ref m_ucTowerIndexInLevel);
        if (GameGlobal.IsOpenStory)
        {
            // Forces the 64 bit on whatever value the server sent.
            m_uiEventFlag |= 64;
        }
        m_uiCharID = Msg.PopU32();
        // Marks whether this character is the player of the city arena, by comparing it with
        // CityArena.uiPlayerID.
        CityDataManage.Instance.IsCity = m_uiCharID == CityDataManage.Instance.CityArena.uiPlayerID;
        m_uiConTime = Msg.PopU32();

        ushort friendCount = Msg.PopU16();
        for (int i = 0; i < friendCount; i++)
        {
            SMsgFriendInfo friendInfo = new SMsgFriendInfo(Msg);
            FriendList.Add(friendInfo.FriendInfo.uiCharID, friendInfo.FriendInfo);
        }
        Msg.Deserialize(ref m_EctypeEvaluateMap);
        // Starts the activity regeneration clock, from which IsUpdateActivity measures elapsed
        // whole intervals.
        m_iActivityClock = (int)Time.realtimeSinceStartup;
        Msg.Deserialize(ref m_BuyCountMap);

        count = Msg.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            ushort mineKey = Msg.PopU16();
            CPetMines mine = new CPetMines();
            Msg.Deserialize(ref mine.ucType).Deserialize(ref mine.usPetID).Deserialize(ref mine.uiMiningStartTime).Deserialize(ref mine.uiMiningEndTime);
            // Uses indexer assignment, so a repeated mine key keeps the later entry instead of
            // throwing.
            m_MinesMap[mineKey] = mine;
        }
        uiSignInfo = Msg.PopU32();

        ushort shopCount = Msg.PopU16();
        for (ushort i = 0; i < shopCount; i++)
        {
            CShopInfo shopInfo = new CShopInfo();
            shopInfo.bIsRefreshed = Msg.PopU8() == 1;
            shopInfo.usCurPackageID = Msg.PopU16();
            ushort goodsCount = Msg.PopU16();
            // The goods entries are read and discarded. Only the refresh flag and the package id
            // survive.
            for (ushort j = 0; j < goodsCount; j++)
            {
                List<byte> goodsState = new List<byte>();
                Msg.PopU16();
                Msg.Deserialize(ref goodsState);
            }
            // Stored at slot i, so a shopCount above eST_MAX would index past the array.
            m_ShopInfoArray[i] = shopInfo;
        }
        Msg.Deserialize(ref m_ShopBuyStateDic);
        Msg.Deserialize(ref m_uiGuildID);
        Msg.Deserialize(ref m_uiPTID);
        Msg.Deserialize(ref usAssembleIdx);
        Msg.Deserialize(ref NewStageFinishList);
        uint firstLoginTime = 0;
        Msg.Deserialize(ref firstLoginTime);
        Msg.Deserialize(ref m_SevenDaysMap);
        Dictionary<uint, uint> bonusDic = new Dictionary<uint, uint>();
        Msg.Deserialize(ref bonusDic);
        // Read into a plain dictionary first and then handed to the adaptor as its backing map.
        m_BonusDic.Dic = bonusDic;
        Msg.Deserialize(ref m_TotalCountMap);
        Msg.Deserialize(ref m_BossLayerReward);

        ushort fashionCount = Msg.PopU16();
        for (ushort i = 0; i < fashionCount; i++)
        {
            // C# evaluates arguments left to right, so the reads run in this order: the key, the
            // fashion id, the suit id and then the quality byte, which matches the wire.
            m_FashionDataMap.Add(Msg.PopU16(), new CFashionSkinType(Msg.PopU16(), Msg.PopU16(), Msg.PopU8()));
        }
        Msg.Deserialize(ref m_usCurTitleID);
        Msg.Deserialize(ref m_NickMap);
        Msg.Deserialize(ref m_uiCourage);
        // Overwrites the guild activity slot already read in the coin loop. The courage shop slot
        // then mirrors m_uiCourage.
        Msg.Deserialize(ref m_CoinArray[(int)eCoinType.eCT_GuildActivity]);
        m_CoinArray[(int)eCoinType.eCT_CourageShop] = m_uiCourage;

        // Cleared here because OnLogout does not clear it.
        m_MagicContainerDic.Clear();
        Msg.PopU32();
        ushort containerCount = Msg.PopU16();
        for (ushort i = 0; i < containerCount; i++)
        {
            CMagicContainer container = new CMagicContainer();
            container.ucContainerID = Msg.PopU8();
            container.ucOpenCount = Msg.PopU8();
            // Each container carries exactly five type and value pairs on the wire, so this array
            // size is part of the layout.
            container.RandAttrArray = new CAttrPair[5];
            for (int j = 0; j < container.RandAttrArray.Length; j++)
            {
                CAttrPair attrPair = new CAttrPair();
                attrPair.btType = Msg.PopU8();
                attrPair.usValue = Msg.PopU16();
                container.RandAttrArray[j] = attrPair;
            }
            // For a repeated container id, the first entry wins. The later entry is still fully
            // read.
            if (!m_MagicContainerDic.ContainsKey(container.ucContainerID))
            {
                m_MagicContainerDic.Add(container.ucContainerID, container);
            }
        }
        Msg.PopU32();
        Msg.Deserialize(ref m_EventPhaseDic);
        Msg.Deserialize(ref m_ExpeditionInvitedMap);

        count = Msg.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            Dictionary<ushort, uint> eventDic = new Dictionary<ushort, uint>();
            ushort eventID = Msg.PopU16();
            Msg.Deserialize(ref eventDic);
            // Add throws if an event id repeats within the message.
            m_OperateEventDic.Add(eventID, eventDic);
        }
        Msg.Deserialize(ref m_uiDreamStone);
        Msg.Deserialize(ref m_uiLotteryPoint);
        Msg.Deserialize(ref m_VipShopSoldMap);
        Msg.Deserialize(ref m_ArtifactDic);
        Msg.Deserialize(ref m_ArtifactId);
        Msg.Deserialize(ref m_ucTreeLevel);
        Msg.Deserialize(ref m_uiTreeExp);
        Msg.Deserialize(ref m_RobCountMap);
        Msg.Deserialize(ref m_SeniorStarList);
        Msg.Deserialize(ref m_MagicArrayLevel);
        Msg.Deserialize(ref m_MagicArrayExp);
        Msg.Deserialize(ref m_MagicArraySkillDic);
        Msg.Deserialize(ref m_GuildCountMap);
        Msg.Deserialize(ref m_ArtifactEnergy);
        Msg.Deserialize(ref m_WingDic);

        count = Msg.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            byte bloodKey = Msg.PopU8();
            CBloodData bloodData = new CBloodData();
            Msg.Deserialize(ref bloodData.ucType).Deserialize(ref bloodData.ucIndex).Deserialize(ref bloodData.ucLevel);
            // A repeated blood key keeps the first entry; the later one is still read.
            if (!m_BloodDic.ContainsKey(bloodKey))
            {
                m_BloodDic.Add(bloodKey, bloodData);
            }
        }
        Msg.Deserialize(ref m_usContractCardID);
        Msg.Deserialize(ref m_ulCurContractID);
        Msg.Deserialize(ref m_uiContractCommCD);

        count = Msg.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            CContractData contract = new CContractData();
            contract.uLIndex = Msg.PopU64();
            Msg.Deserialize(ref contract.usCardID).Deserialize(ref contract.ucState).Deserialize(ref contract.ucLevel).Deserialize(ref contract.uiExp).Deserialize(ref contract.uiActiveTime).Deserialize(ref contract.uiCD);
            // The contract is keyed by its 64-bit index; a repeated index throws.
            m_ContractMap.Add(contract.uLIndex, contract);
        }

        count = Msg.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            ulong equipKey = 0;
            Msg.Deserialize(ref equipKey);
            // SMsgEquipData reads the equipment body that follows its key.
            SMsgEquipData equipData = new SMsgEquipData(Msg);
            m_EquipMap.Add(equipKey, equipData.data);
        }
        for (int i = 0; i < GameGlobal.EquipMax; i++)
        {
            Msg.Deserialize(ref m_SuitArray[i]);
        }
        Msg.Deserialize(ref m_CurrentPlotTaskID);

        count = Msg.PopU16();
        for (ushort i = 0; i < count; i++)
        {
            ushort artifactKey = Msg.PopU16();
            CArtifactData artifactData = new CArtifactData();
            artifactData.Deserialize(Msg);
            m_ArtifactDataDic.Add(artifactKey, artifactData);
        }
        Msg.PopU32();
        currentPvpWin = Msg.PopU32();
        // The SDK receives role info only after every field has been read.
        GameMain.GetSDKManager().DoSubmitRoleInfo();

        // Fills every slot with a blank object. The guide branch copies these blank objects into
        // Player before it replaces them.
        for (int i = 0; i < GameGlobal.EquipMax; i++)
        {
            m_EquipArray[i] = new CEquipData();
        }
        if (m_ArtifactId != 0)
        {
            // The artifact cooldown is set up only when an artifact is equipped.
            Single<ArtifactUtility>.Instance.SetCDTime();
        }
        // The server timestamps read earlier are converted here, including the monthly and weekly
        // values.
        LoginDateTime = GameGlobal.ConvertDateTime(ServerUnixTime);
        FirstLoginDateTime = GameGlobal.ConvertDateTime(firstLoginTime);
        m_OnlineGiftStartTime = Time.realtimeSinceStartup;
        m_LoginTime = Time.realtimeSinceStartup;
        m_MonthlyTime = GameGlobal.ConvertDateTime(monthlyTime);
        m_WeekTime = GameGlobal.ConvertDateTime(weekTime);
        // Must run while m_SkillArray still holds the real skills. The guide branch replaces the
        // array but keeps this dodge skill.
        m_usDodgeSkillID = GetPlayerDodgeID();

        // Until the story-finished bit is set, the character plays the story battle with a guide
        // loadout. Otherwise it goes straight to the city.
        if (!IsEventFinished(EventFlag.eEF_FinishStory))
        {
            Player = new CArenaMember();
            CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(m_usRoleID);
            if (heroInfo == null)
            {
                Debug.LogError("not find roleID" + m_usRoleID);
            }
            Player.skillList = new List<ushort>(m_SkillArray);
            CGuideData guideData = null;
            // Guide data is looked up by the real hero's type. Without an entry, nothing is
            // swapped and no campaign is requested.
            Single<GameConfig>.Instance.GuideDataDic.TryGetValue(heroInfo.btHeroType, out guideData);
            if (guideData != null)
            {
                // The real values are saved into Player here, before the guide values below
                // overwrite them.
                Player.usHeroID = m_usRoleID;
                Player.usWeaponID = m_usFashionWeaponID;
                Player.usFashionID = m_usFashionClothesID;
                Player.usWingsID = m_usWingID;
                m_usRoleID = guideData.usHeroID;
                m_usWingID = guideData.usWing;
                m_usFashionWeaponID = guideData.usFashion;
                m_SkillArray = new List<ushort>(guideData.SkillArray);
                m_SkillArray.Add(m_usDodgeSkillID);
                Player.usGodID = m_ArtifactId;
                Player.ucLevel = m_ucLevel;
                // Makes a new array that holds the same element references. Putting fresh pieces
                // into the m_EquipArray slots afterwards leaves Player's array unchanged.
                Player.m_EquipArray = new CEquipData[m_EquipArray.Length];
                for (int i = 0; i < m_EquipArray.Length; i++)
                {
                    Player.m_EquipArray[i] = m_EquipArray[i];
                }
                m_ArtifactId = guideData.usArtifact;
                CArtifactInfo artifactInfo = Single<GameConfig>.Instance.GetArtifactInfo(m_ArtifactId);
                if (artifactInfo == null)
                {
                    Debug.LogError("CArtifactInfo error");
                }
                // The guide skill list ends up as the guide skills, then the real dodge skill,
                // then the guide artifact's skill.
                m_SkillArray.Add(artifactInfo.usSkillID);
                m_ucLevel = 1;
                currentPetID = new List<ushort>();
                // Moves the pets into tempPetDic and empties the live dictionaries, so the story
                // battle runs with no pets.
                tempPetDic = new Dictionary<ushort, CPetData>(m_PetDataDic);
                m_PetsDic.Clear();
                m_PetDataDic.Clear();
                for (int i = 0; i < GameGlobal.EquipMax; i++)
                {
                    CEquipData equip = new CEquipData();
                    equip.usEquipID = guideData.EquipArray[i];
                    equip.ucEquipLevel = 1;
                    equip.ucThroughLv = 0;
                    equip.ucLoseCount = 0;
                    for (int j = 0; j < 4; j++)
                    {
                        equip.GemArray[j] = 0;
                    }
                    m_EquipArray[i] = equip;
                }
                m_PointIndex = 12901;
                // The story battle is the role's first game: its story triggers play their stories
                // (CSceneManager.DoEvent, eTT_Stroy).
                IsFirstGame = true;
                // Asks the server to start the campaign with extra 12 and point 12901, the same
                // point stored in m_PointIndex above.
                CMsgPacket campaignMsg = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_START_CAMPAIGN);
                campaignMsg.SetMsgExtra(12);
                campaignMsg.PushU16(12901);
                campaignMsg.SendMsgToServer(true, 10f, null);
            }
        }
        else
        {
            OnEnterCity();
        }

        // Reports role creation when the extra value was 2, and a server entry otherwise.
        if (bIsFirstLogin)
        {
            GameMain.GetSDKManager().SubmitDate("createRole", "0", "0");
        }
        else
        {
            GameMain.GetSDKManager().SubmitDate("enterServer", "0", "0");
        }
        ChangeCardDataManage.Instance.SetCardID();
    }

    public void getSystemInfo()
    {
        // The key order must match the sysType values that index isSystem: sysSOUND, sysMUSIC,
        // sysOTHER and sysAutoFriend must be 0 to 3.
        setSystem(new string[] { sysType.sysSOUND.ToString(), sysType.sysMUSIC.ToString(), sysType.sysOTHER.ToString(), sysType.sysAutoFriend.ToString() });
        if (Single<CAccountData>.Instance.isSystem[(int)sysType.sysSOUND])
        {
            LevelMusicManager.instance.isOpen = true;
        }
        else
        {
            LevelMusicManager.instance.isOpen = false;
        }
        if (Single<CAccountData>.Instance.isSystem[(int)sysType.sysMUSIC])
        {
            if (!GameMain.Instance.GameStageAudioSourceComp.isPlaying)
            {
                GameMain.Instance.GameStageAudioSourceComp.Play();
            }
        }
        else if (GameMain.Instance.GameStageAudioSourceComp.clip != null)
        {
            GameMain.Instance.GameStageAudioSourceComp.Stop();
            GameMain.Instance.UIAudioSourceComp.Stop();
        }
    }

    /// <summary>
    /// Flips one setting, stores 1 or 0 under the enum name and returns the new state. isSystem
    /// must already have been filled by getSystemInfo.
    /// </summary>
    public bool changeSystem(sysType sType)
    {
        Single<CAccountData>.Instance.isSystem[(int)sType] = !Single<CAccountData>.Instance.isSystem[(int)sType];
        if (Single<CAccountData>.Instance.isSystem[(int)sType])
        {
            PlayerPrefs.SetInt(sType.ToString(), 1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt(sType.ToString(), 0);
            PlayerPrefs.Save();
        }
        return Single<CAccountData>.Instance.isSystem[(int)sType];
    }

    private void setSystem(params string[] key)
    {
        isSystem = new bool[key.Length];
        for (int i = 0; i < key.Length; i++)
        {
            // A missing key is written as 1 and saved, so on a first run every setting starts
            // switched on.
            if (!PlayerPrefs.HasKey(key[i]))
            {
                PlayerPrefs.SetInt(key[i], 1);
                PlayerPrefs.Save();
            }
            isSystem[i] = PlayerPrefs.GetInt(key[i]) == 1;
        }
    }

    /// <summary>
    /// Loads the city through scene config 1. If that config is missing, the method only logs.
    /// Otherwise it shows the loading window, prepares the scene data and passes the city-entry
    /// message for scene 1 to SceneManagerX.
    /// </summary>
    private void OnEnterCity()
    {
        CSceneData sceneData = Single<GameConfig>.Instance.GetSceneInfo(1);
        if (sceneData == null)
        {
            Debug.LogError("Not find Scene");
            return;
        }
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_GT2M_ENTER_CITY);
        msg.PushU16(1);
        Single<CUIManager>.Instance.ShowLoadingWindow(true);
        Single<CSceneManager>.Instance.PrepairEctypeData(sceneData);
        Single<SceneManagerX>.Instance.StartLoadingCity(msg);
    }

    /// <summary>
    /// A star chest's reply (extra: the chapters' type, as the request): the chapter, its new flag with the
    /// chest's opened bit (from eStarChestBitStart), then the chest's reward, added to the account.
    /// </summary>
    public void UpdateChapter(CMsg Msg)
    {
        byte btChapterIndex = Msg.PopU8();
        uint uiFlag = Msg.PopU32();
        SetStarAndChestStatus(btChapterIndex, uiFlag);
        // The object is not kept. Constructing it reads the reward off Msg.
        new CBonus(Msg, true);
        if (ChapterWindow.Instance != null)
        {
            ChapterWindow.Instance.RefreshChests(btChapterIndex);
        }
    }

    public bool IsEventFinished(EventFlag EventID)
    {
        // True when the bit whose index equals the EventID value is set in m_uiEventFlag.
        return GameGlobal.BitIsOn(m_uiEventFlag, (byte)EventID);
    }

    public void OnRoleIntroduction(CMsg Msg)
    {
        // The city manager is cleared even when the reply reports an error.
        Single<CCityManager>.Instance.Clear();
        if (Msg.GetMsgExtra() != 0)
        {
            MGUtility.Message(Language.Get("1000"));
            return;
        }
        CreatSuccess(Msg);
    }

    /// <summary>
    /// Handles the role list reply. It records the chosen area in PlayerPrefs, turns each role from
    /// the message into a display entry and hands the list to the role select window.
    /// </summary>
    private void CreatSuccess(CMsg Msg)
    {
        Single<CAccountData>.Instance.m_uiAccountID = Msg.PopU32();
        Single<CAccountData>.Instance.m_usWingID = 0;
        Single<CAccountData>.Instance.m_usFashionClothesID = 0;
        ushort roleCount = Msg.PopU16();
        List<CRoleIntroduction> roleList = new List<CRoleIntroduction>();
        Single<CUIManager>.Instance.m_isFirstLogin = true;
        Single<CUIManager>.Instance.ShowLoadingWindow(true);
        Single<CUIManager>.Instance.UIState = eUIState.eUI_CreateRole;
        // The area mask is kept in PlayerPrefs under GameGlobal.AreaPlayer, and bit
        // m_selectAreaIndex marks that this area has a character. For example, index 3 on an empty
        // mask stores 8.
        uint areaFlag = 0;
        if (!PlayerPrefs.HasKey(GameGlobal.AreaPlayer))
        {
            areaFlag = GameGlobal.SetBit(0u, (byte)m_selectAreaIndex, true);
            PlayerPrefs.SetInt(GameGlobal.AreaPlayer, (int)areaFlag);
            PlayerPrefs.Save();
        }
        else if (!GameGlobal.BitIsOn((uint)PlayerPrefs.GetInt(GameGlobal.AreaPlayer), (byte)m_selectAreaIndex))
        {
            areaFlag = GameGlobal.SetBit((uint)PlayerPrefs.GetInt(GameGlobal.AreaPlayer), (byte)m_selectAreaIndex, true);
            PlayerPrefs.SetInt(GameGlobal.AreaPlayer, (int)areaFlag);
            PlayerPrefs.Save();
        }
        CharacterIDList.Clear();
        for (ushort i = 0; i < roleCount; i++)
        {
            SMsgS2CRoleIntroduction roleMsg = new SMsgS2CRoleIntroduction(Msg);
            CRoleIntroduction role = new CRoleIntroduction();
            role.m_EquipArray = roleMsg.m_EquipArray;
            role.usBlood = 0;
            role.ucLevel = roleMsg.ucLevel;
            role.usRoleModleID = roleMsg.usHeroID;
            role.usFashionArmor = roleMsg.usFashionArmor;
            role.usFashionID = roleMsg.usWeaponID;
            role.usFashionWing = roleMsg.usFashionWing;
            role.uiCharacterID = roleMsg.uiCharacterID;
            role.NickName = roleMsg.NickName;
            role.usPetID = roleMsg.usPetID;
            role.usGodID = roleMsg.usGodID;
            role.btMagicArrayID = roleMsg.btMagicArrayID;
            // The id is added before the config lookups, so CharacterIDList can hold ids whose
            // roles are left out of roleList.
            CharacterIDList.Add(role.uiCharacterID);
            CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(role.usRoleModleID);
            if (heroInfo == null)
            {
                Debug.LogError("Not find HeroID : " + role.usRoleModleID);
                // This returns from the whole method: later roles are skipped and the role select
                // window is not updated.
                return;
            }
            role.heroType = heroInfo.Name;
            role.usRoleModleID = heroInfo.usModleID;
            role.PictureName = heroInfo.PictureName;
            // Rounds down to a multiple of 100, e.g. 1259 becomes 1200. That value is the key for
            // the job info lookup below.
            role.usHeroID = (ushort)(heroInfo.usHeroID / 100 * 100);
            // The role's position in the message.
            role.btSeverIndex = (byte)i;
            CFashionSkin fashionSkin = Single<GameConfig>.Instance.GetFashionSkin(role.usFashionID, role.m_EquipArray, role.usGodID);
            if (fashionSkin == null)
            {
                Debug.LogError("Not find fashionSkin");
            }
            else
            {
                role.usLWeaponID = fashionSkin.usFashionLWeapon;
                role.usRWeaponID = fashionSkin.usFashionRWeapon;
                role.isLocal = false;
                CCharacterJobInfo jobInfo = Single<GameConfig>.Instance.GetCharacterJobInfo(role.usHeroID);
                if (jobInfo == null)
                {
                    Debug.LogError("角色信息没有找到");
                }
                else
                {
                    role.btIndex = jobInfo.btIndex;
                    role.vPos = jobInfo.vPos;
                    role.vRot = jobInfo.vRot;
                    role.vScale = jobInfo.vScale;
                    role.vTargetPos = jobInfo.vTargetPos;
                    role.usSoundID = jobInfo.usSoundID;
                    role.strAnimationName = jobInfo.strAnimationName;
                    // A role is shown only if both its fashion skin and its job info were found.
                    roleList.Add(role);
                }
            }
        }
        // When creating a new role, the window keeps its current list. GotoGame is called in both
        // cases.
        if (!RoleSelectWindow.Instance.bCreateNew)
        {
            RoleSelectWindow.Instance.InitDataList(roleList);
        }
        RoleSelectWindow.Instance.GotoGame();
    }

    public ushort GetNextEctypeID()
    {
        // Always returns the fixed id 10001, whatever the progress.
        return 10001;
    }

    public void SetEquip(eEquip eqp, ushort EquipID)
    {
        // The slot must already hold an equipment object.
        m_EquipArray[(int)eqp].usEquipID = EquipID;
    }

    public CPetData GetPetData(ushort id)
    {
        // An id of 0 returns null without logging; an id that is not owned logs an error.
        if (id == 0)
            return null;
        CPetData petdata = null;
        if (!m_PetDataDic.TryGetValue(id, out petdata))
        {
            Debug.LogError("背包里没有宠物数据：" + id);
            return null;
        }
        return petdata;
    }

    public byte GetMagicArraySkillLevel(byte id)
    {
        if (m_MagicArraySkillDic.ContainsKey(id))
            return m_MagicArraySkillDic[id];
        // Returns level 1 for any magic array skill that has no entry.
        return 1;
    }

    public ushort GetItemCount(ushort id)
    {
        if (m_ItemMap.ContainsKey(id))
        {
            return m_ItemMap[id];
        }
        return 0;
    }

    public CContractData GetContractData(ulong id)
    {
        CContractData data = null;
        if (m_ContractMap.TryGetValue(id, out data))
            return data;
        // An id of 0 returns null without logging.
        if (id != 0)
            Debug.LogError("变身卡背包里面没有此卡：" + id);
        return null;
    }

    public byte GetArtifactLevel(ushort id)
    {
        if (m_ArtifactDataDic.ContainsKey(id))
        {
            return m_ArtifactDataDic[id].ucLevel;
        }
        return 0;
    }

	/// <summary>
	/// Inserts or replaces the entry; the result is the same as assigning through the indexer.
	/// </summary>
	public void UpdateArtifact(ushort id, CArtifactData data)
    {
        if (m_ArtifactDataDic.ContainsKey(id))
        {
            m_ArtifactDataDic[id] = data;
        }
        else
        {
            m_ArtifactDataDic.Add(id, data);
        }
    }

	/// <summary>
	/// Treats nCoinNum as the new balance. It only works out the increase over the stored value and
	/// shows it as a popup; m_CoinArray is not written here. For example, a stored 500 and an
	/// nCoinNum of 650 show 150 with the coin's name. A decrease, no change, or the guild activity
	/// coin shows nothing.
	/// </summary>
	public void AddCoin(eCoinType coinType, int nCoinNum, bool isShowMessage = true)
    {
        int num = (int)(nCoinNum - (int)Single<CAccountData>.Instance.m_CoinArray[(int)coinType]);
        if (num > 0 && coinType != eCoinType.eCT_GuildActivity)
        {
            // The UI state is switched to the message state before the window is checked.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                if (coinType == eCoinType.eCT_Feather)
                {
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(30042, num.ToString()));
                }
                else if (coinType == eCoinType.eCT_Crystal)
                {
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(30041, num.ToString()));
                }
                else
                {
                    MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1002, (num.ToString() + m_strCoinName[(int)coinType])));
                }
            }
        }
    }

    public void AddItem(ushort usItemID, ushort usNum, bool isAdd = true, bool isShowMessage = true)
    {
        if (usItemID == 0)
        {
            return;
        }
        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(usItemID);
        if (itemInfo == null)
        {
            Debug.LogError(" AddItem Error  Item id not find ID:" + usItemID);
            return;
        }
        // Items whose btType is 12, 15, 23 or 27 are neither stored in m_ItemMap nor marked as
        // new. They still refresh the red points, and types 12 and 23 can still queue a popup.
        if (itemInfo.btType != 12 && itemInfo.btType != 15 && itemInfo.btType != 23 && itemInfo.btType != 27)
        {
            if (m_ItemMap.ContainsKey(usItemID))
            {
                m_ItemMap[usItemID] += usNum;
                // The count is clamped to GameGlobal.itemMaxCount after the addition.
                m_ItemMap[usItemID] = (ushort)Mathf.Min((int)GameGlobal.itemMaxCount, (int)m_ItemMap[usItemID]);
            }
            else
            {
                m_ItemMap.Add(usItemID, usNum);
                m_ItemMap[usItemID] = (ushort)Mathf.Min((int)GameGlobal.itemMaxCount, (int)m_ItemMap[usItemID]);
            }
            // Only the first addition records the item's save type. Later additions leave the
            // entry unchanged.
            if (!m_BackNewAdd.ContainsKey(usItemID))
            {
                m_BackNewAdd.Add(usItemID, itemInfo.btSaveType);
            }
            if (PackageWindow.Instance != null)
            {
                PackageWindow.Instance.AddItem(usItemID, usNum);
            }
        }
        RefreshRedPoint(itemInfo);
        // A popup is queued only when both flags are set. RemoveEquipGem passes isAdd false, so a
        // returned gem queues nothing.
        if (isShowMessage && isAdd && itemInfo.btType != 15 && itemInfo.btType != 27)
        {
            string itemName = StringX.GetStringX(itemInfo.sName);
            // Entries merge by display name. For example, adding 3 and then 2 of the same item
            // later shows one popup with name*5.
            if (m_AddItemDic.ContainsKey(itemName))
            {
                m_AddItemDic[itemName] += usNum;
            }
            else
            {
                m_AddItemDic.Add(itemName, usNum);
            }
        }
    }

    /// <summary>
    /// Shows one popup per queued entry. The map is emptied even when MessageWindow is missing, so
    /// those entries are dropped.
    /// </summary>
    public void PopUpAddItemMsg()
    {
        if (m_AddItemDic.Count == 0)
        {
            m_AddItemDic.Clear();
            return;
        }
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
        if (MessageWindow.Instance != null)
        {
            foreach (KeyValuePair<string, ushort> kvp in m_AddItemDic)
            {
                MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1002, kvp.Key + "*" + kvp.Value));
            }
        }
        m_AddItemDic.Clear();
    }

    private void RefreshRedPoint(CItem itemInfo)
    {
        if (HomeWindow.Instance != null)
        {
            // The item's type byte is cast to eEquip so it can be compared with the equipment-like
            // kinds.
            eEquip itemType = (eEquip)itemInfo.btType;
            if (itemType == eEquip.eEquip_FashionStoun)
            {
                HomeWindow.Instance.OnBackEquipRedPoint();
            }
            else if (Single<MagicArrayUtility>.Instance.AddItemIsNeedMaterial(itemInfo))
            {
                HomeWindow.Instance.OnRefreshMagicArray();
            }
            else if (itemType == eEquip.eItem_ArtifactChips)
            {
                HomeWindow.Instance.OnRefreshArtifaceRedPoint();
            }
            // Whenever the home window exists, the equipment red point and pet state refresh, so a
            // fashion stone refreshes the equipment red point twice.
            HomeWindow.Instance.OnBackEquipRedPoint();
            HomeWindow.Instance.OnRefreshPetState();
        }
    }

    public void ChangeItem(eCoinType coinType, int nNum)
    {
        // Adds using uint arithmetic. In an unchecked context a negative nNum wraps after the cast
        // and lowers the balance, e.g. 100 + (uint)(-30) = 70.
        m_CoinArray[(int)coinType] += (uint)nNum;
    }

    public string GetCoinTypeName(eCoinType ct)
    {
        // Returns a fixed key for each listed coin. eCT_LotteryPoints, and any other unlisted
        // value, logs and returns string.Empty.
        switch (ct)
        {
            case eCoinType.eCT_Gold:
                return "gold";
            case eCoinType.eCT_Gem:
                return "gem";
            case eCoinType.eCT_ArenaPoints:
                return "jifen";
            case eCoinType.eCT_GuildActivity:
                return "liveness";
            case eCoinType.eCT_CourageShop:
                return "yqzs";
            case eCoinType.eCT_DreamStone:
                return "yzhb";
            case eCoinType.eCT_Crystal:
                return "crystal";
            case eCoinType.eCT_Feather:
                return "feather";
            default:
                Debug.LogError("没有这个类型");
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns false at the first item that falls short. An empty dictionary returns true.
    /// </summary>
    public bool IsEnoughItem(Dictionary<ushort, ushort> ItemDic)
    {
        foreach (KeyValuePair<ushort, ushort> kvp in ItemDic)
        {
            if (ItemCount(kvp.Key) < kvp.Value)
            {
                return false;
            }
        }
        return true;
    }

    public ushort ItemCount(ushort usItemID)
    {
        ushort count = 0;
        if (m_ItemMap.TryGetValue(usItemID, out count))
        {
            return count;
        }
        return 0;
    }

    /// <summary>
    /// On false, the bag is left unchanged. When the count reaches zero the key is removed, so the
    /// count getters report 0 because the key is absent.
    /// </summary>
    public bool SubItem(ushort usItemID, ushort usNum)
    {
        CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(usItemID);
        if (itemInfo == null)
        {
            return false;
        }
        ushort count = 0;
        if (!m_ItemMap.TryGetValue(usItemID, out count))
        {
            return false;
        }
        if (count < usNum)
        {
            return false;
        }
        if (count == usNum)
        {
            m_ItemMap.Remove(usItemID);
            if (PackageWindow.Instance != null)
            {
                PackageWindow.Instance.refreshEquipCell(usItemID);
            }
            // The usage report is always sent when the stack is used up. After a partial use it is
            // sent only while the package window exists.
            TDGAItem.OnUse("使用道具" + usItemID, usNum, false);
            RefreshRedPoint(itemInfo);
            return true;
        }
        m_ItemMap[usItemID] -= usNum;
        if (PackageWindow.Instance != null)
        {
            PackageWindow.Instance.refreshEquipCell(usItemID);
            TDGAItem.OnUse("使用道具" + usItemID, usNum, false);
        }
        RefreshRedPoint(itemInfo);
        return true;
    }

    public CItem GetItemInfo(eEquip eqp)
    {
        return Single<GameConfig>.Instance.GetItemInfo(m_EquipArray[(int)eqp].usEquipID);
    }

    /// <summary>
    /// Sets one gem socket and refreshes the home window's player info. The guards return early for
    /// indexes above the slot count or above eGemMax.
    /// </summary>
    public void AddEquipGem(int EquipIndex, byte ucScoketIndex, ushort usGemID)
    {
        if (EquipIndex > m_EquipArray.Length)
        {
            return;
        }
        if (ucScoketIndex > CEquipData.eGemMax.eGemMax.GetHashCode())
        {
            return;
        }
        m_EquipArray[EquipIndex].GemArray[ucScoketIndex] = usGemID;
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }

    public void RemoveEquipGem(int EquipIndex, byte ucScoketIndex, ushort usGemID)
    {
        m_EquipArray[EquipIndex].GemArray[ucScoketIndex] = 0;
        // Returns the gem to the bag with isAdd false, so no popup is queued, and refreshes the
        // home window's player info.
        AddItem(usGemID, 1, false, true);
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.RefreshPlayerInfo();
        }
    }

    /// <summary>
    /// Builds one attribute of the player in this order: hero base, worn equipment, suit counts,
    /// pets, guild passives, fashion, artifact, titles, magic array, blood, wings, and finally stat
    /// scaling. The order matters because a guild percentage bonus multiplies the sum gathered up
    /// to that point.
    /// </summary>
    public float GetPlayerInfo(eAttribute Attribute)
    {
        float fResult = 0f;
        CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(m_usRoleID);
        if (heroInfo != null && heroInfo.AttributesMap.ContainsKey(Attribute))
        {
            fResult += heroInfo.AttributesMap[Attribute];
        }
        for (int i = 0; i < GameGlobal.EquipMax; i++)
        {
            if (m_EquipKeyArray[i] == 0)
                continue;
            CEquipData equipData = null;
            // A worn key missing from m_EquipMap makes the whole attribute 0, not just that
            // piece's share.
            if (!m_EquipMap.TryGetValue(m_EquipKeyArray[i], out equipData))
            {
                return 0f;
            }
            Dictionary<eAttribute, float> equipAttr = Single<EquipFunc>.Instance.GetAllAttr(equipData);
            if (equipAttr.ContainsKey(Attribute))
            {
                fResult += equipAttr[Attribute];
            }
        }
        // Counts slots per suit id, including empty id 0 slots. For example, suits
        // [7,7,7,0,0,0,0,0] give {7:3, 0:5}, and each pair goes to GetEquipSuitAttribute.
        Dictionary<ushort, byte> suitCountDic = new Dictionary<ushort, byte>();
        for (int i = 0; i < Single<CAccountData>.Instance.m_SuitArray.Length; i++)
        {
            ushort suitId = Single<CAccountData>.Instance.m_SuitArray[i];
            if (!suitCountDic.ContainsKey(suitId))
            {
                suitCountDic.Add(suitId, 1);
            }
            else
            {
                suitCountDic[suitId]++;
            }
        }
        foreach (KeyValuePair<ushort, byte> kvp in suitCountDic)
        {
            fResult += Single<GameConfig>.Instance.GetEquipSuitAttribute(kvp.Key, Attribute, kvp.Value);
        }
        fResult += GetPetProperty(Attribute);
        // Guild skills count only while the player is in a guild.
        if (m_uiGuildID != 0)
        {
            List<ushort> guildSkills = GetGuildPassiveSkills();
            for (int i = 0; i < guildSkills.Count; i++)
            {
                CSkillConfig config = Single<CSkillManager>.Instance.GetConfig(guildSkills[i]);
                if (config == null)
                    continue;
                if (config.AttributeChangeDic == null)
                    continue;
                CSkillConfig.CAttributeChange change = null;
                if (!config.AttributeChangeDic.TryGetValue((byte)Attribute, out change))
                    continue;
                // A percentage change scales the running total by 1 + fValue. For example, 1000
                // with 0.1 gives 1100, and a flat +50 after it gives 1150; in the reverse order
                // the result is 1155.
                if (change.bPercent)
                {
                    fResult *= 1f + change.fValue;
                }
                else
                {
                    fResult += change.fValue;
                }
            }
        }
        Dictionary<eAttribute, float> attrDic = GetFashionAtt();
        if (attrDic.ContainsKey(Attribute))
        {
            fResult += attrDic[Attribute];
        }
        attrDic.Clear();
        attrDic = GetArtifactAtt();
        if (attrDic.ContainsKey(Attribute))
        {
            fResult += attrDic[Attribute];
        }
        attrDic = GetTiTleAtt();
        if (attrDic.ContainsKey(Attribute))
        {
            fResult += attrDic[Attribute];
        }
        attrDic = GetMagicArrayAtt();
        if (attrDic.ContainsKey(Attribute))
        {
            fResult += attrDic[Attribute];
        }
        attrDic = GetBloodAtt();
        if (attrDic.ContainsKey(Attribute))
        {
            fResult += attrDic[Attribute];
        }
        attrDic = GetWingAtt();
        if (attrDic.ContainsKey(Attribute))
        {
            fResult += attrDic[Attribute];
        }
        // Health, attack and crit value are multiplied by total Vitality, Strength or Agility
        // divided by 100. For example, an attack sum of 500 with Strength 120 gives 600. Each such
        // call runs GetPlayerInfo again for the stat, which is not scaled itself.
        if (Attribute == eAttribute.eAT_MaxHealthPoint)
        {
            fResult *= Single<CAccountData>.Instance.GetTotalAtrribute(eAttribute.eAT_Vitality) / 100f;
        }
        if (Attribute == eAttribute.eAT_Attack)
        {
            fResult *= Single<CAccountData>.Instance.GetTotalAtrribute(eAttribute.eAT_Strength) / 100f;
        }
        if (Attribute == eAttribute.eAT_CritValue)
        {
            fResult *= Single<CAccountData>.Instance.GetTotalAtrribute(eAttribute.eAT_Agility) / 100f;
        }
        return fResult;
    }

    /// <summary>
    /// Adds up the attributes of every owned fashion entry that belongs to a suit. AddFashion
    /// stores both the weapon and the cloth of a suit, so both contribute.
    /// </summary>
    public Dictionary<eAttribute, float> GetFashionAtt()
    {
        Dictionary<eAttribute, float> attrDic = new Dictionary<eAttribute, float>();
        foreach (KeyValuePair<ushort, CFashionSkinType> kvp in m_FashionDataMap)
        {
            if (kvp.Value.usSuitID == 0)
                continue;
            CFashion fashion = Single<GameConfig>.Instance.GetFashionInfo(kvp.Value.usFashionID);
            if (fashion == null)
                continue;
            foreach (KeyValuePair<eAttribute, float> attr in fashion.attrDic)
            {
                if (!attrDic.ContainsKey(attr.Key))
                {
                    attrDic.Add(attr.Key, 0f);
                }
                attrDic[attr.Key] += attr.Value;
            }
        }
        return attrDic;
    }

    /// <summary>
    /// Covers only the equipped artifact, and only if its data is owned. Each attribute comes from
    /// a level-based formula, and the forge level's bonuses are added on top.
    /// </summary>
    public Dictionary<eAttribute, float> GetArtifactAtt()
    {
        Dictionary<eAttribute, float> attrDic = new Dictionary<eAttribute, float>();
        if (m_ArtifactId == 0)
        {
            return attrDic;
        }
        CArtifactInfo artifactInfo = Single<GameConfig>.Instance.GetArtifactInfo(m_ArtifactId);
        if (artifactInfo == null)
        {
            return attrDic;
        }
        if (!m_ArtifactDataDic.ContainsKey(m_ArtifactId))
        {
            return attrDic;
        }
        foreach (KeyValuePair<eAttribute, float[]> kvp in artifactInfo.AttDic)
        {
            attrDic.Add(kvp.Key, MGUtility.GetFormulaResult(kvp.Value, m_ArtifactDataDic[m_ArtifactId].ucLevel));
        }
        CArtifactData artifactData = Single<CAccountData>.Instance.GetArtifactData(m_ArtifactId);
        if (artifactData != null)
        {
            CArtifactForge forge = Single<GameConfig>.Instance.GetArtifactForge(artifactData.usId, artifactData.ucForgeLevel);
            if (forge.AttDic != null)
            {
                foreach (KeyValuePair<eAttribute, float> kvp in forge.AttDic)
                {
                    if (attrDic.ContainsKey(kvp.Key))
                    {
                        attrDic[kvp.Key] += kvp.Value;
                    }
                    else
                    {
                        attrDic.Add(kvp.Key, kvp.Value);
                    }
                }
            }
        }
        return attrDic;
    }

    /// <summary>
    /// Adds up the attribute points of every blood entry. The byte keys are cast to eAttribute.
    /// </summary>
    public Dictionary<eAttribute, float> GetBloodAtt()
    {
        Dictionary<eAttribute, float> attrDic = new Dictionary<eAttribute, float>();
        foreach (KeyValuePair<byte, CBloodData> kvp in m_BloodDic)
        {
            CBlood blood = Single<GameConfig>.Instance.GetBlood(kvp.Value.ucType, kvp.Value.ucIndex, kvp.Value.ucLevel);
            foreach (KeyValuePair<byte, ushort> point in blood.PointAttribute)
            {
                eAttribute attribute = (eAttribute)point.Key;
                if (!attrDic.ContainsKey(attribute))
                {
                    attrDic.Add(attribute, point.Value);
                }
                else
                {
                    attrDic[attribute] += point.Value;
                }
            }
        }
        return attrDic;
    }

    /// <summary>
    /// Level 0 gives nothing. Otherwise the level's base attributes are used, plus each skill's
    /// formula evaluated at that skill's level.
    /// </summary>
    public Dictionary<eAttribute, float> GetMagicArrayAtt()
    {
        Dictionary<eAttribute, float> attrDic = new Dictionary<eAttribute, float>();
        if (m_MagicArrayLevel == 0)
        {
            return attrDic;
        }
        CMagicArrayInfo magicArrayInfo = Single<GameConfig>.Instance.GetMagicArrayInfo(m_MagicArrayLevel);
        if (magicArrayInfo == null)
        {
            return attrDic;
        }
        foreach (KeyValuePair<eAttribute, float> kvp in magicArrayInfo.AttributeDic)
        {
            attrDic.Add(kvp.Key, kvp.Value);
        }
        foreach (KeyValuePair<byte, byte> kvp in m_MagicArraySkillDic)
        {
            CMagicArraySkillInfo skillInfo = Single<GameConfig>.Instance.GetMagicArraySkillInfo(kvp.Key);
            if (skillInfo == null)
                continue;
            if (!attrDic.ContainsKey(skillInfo.Attribute))
            {
                attrDic.Add(skillInfo.Attribute, 0f);
            }
            attrDic[skillInfo.Attribute] += MGUtility.GetFormulaResult(skillInfo.fAttFormulaArray, kvp.Value);
        }
        return attrDic;
    }

    /// <summary>
    /// Includes every owned title in m_NickMap, not only the current one.
    /// </summary>
    public Dictionary<eAttribute, float> GetTiTleAtt()
    {
        Dictionary<eAttribute, float> attrDic = new Dictionary<eAttribute, float>();
        foreach (KeyValuePair<byte, uint> kvp in m_NickMap)
        {
            CTitleinfo titleInfo = Single<GameConfig>.Instance.GetTitleInfo(kvp.Key);
            if (titleInfo == null)
                continue;
            foreach (KeyValuePair<eAttribute, float> attr in titleInfo.AttributeDic)
            {
                if (!attrDic.ContainsKey(attr.Key))
                {
                    attrDic.Add(attr.Key, 0f);
                }
                attrDic[attr.Key] += attr.Value;
            }
        }
        return attrDic;
    }

    /// <summary>
    /// The wing ids are the dictionary values. A wing without config ends the loop and returns the
    /// sums gathered so far, so any remaining wings are skipped.
    /// </summary>
    public Dictionary<eAttribute, float> GetWingAtt()
    {
        Dictionary<eAttribute, float> attrDic = new Dictionary<eAttribute, float>();
        foreach (KeyValuePair<ushort, ushort> kvp in m_WingDic)
        {
            CWingInfo wingInfo = Single<GameConfig>.Instance.GetWingInfo(kvp.Value);
            if (wingInfo == null)
            {
                return attrDic;
            }
            foreach (KeyValuePair<eAttribute, float> attr in wingInfo.AttributeDic)
            {
                if (attrDic.ContainsKey(attr.Key))
                {
                    attrDic[attr.Key] += attr.Value;
                }
                else
                {
                    attrDic.Add(attr.Key, attr.Value);
                }
            }
        }
        return attrDic;
    }

    /// <summary>
    /// Applies only skills whose byButtonIndex is above 9. A percentage multiplies by fValue
    /// itself, e.g. 200 with 1.2 gives 240, unlike the 1 + fValue used in GetPlayerInfo. A skill
    /// without config makes the whole result 0.
    /// </summary>
    public float GetPassiveAddtion(List<ushort> list, eAttribute Attribute, float fResult)
    {
        for (int i = 0; i < list.Count; i++)
        {
            CSkillConfig config = Single<CSkillManager>.Instance.GetConfig(list[i]);
            if (config == null)
            {
                Debug.LogError("SkillConfig is null:" + list[i]);
                return 0f;
            }
            if (config.byButtonIndex > 9)
            {
                if (config.AttributeChangeDic == null)
                {
                    // Raises an assert for a passive skill that has no attribute change data; that
                    // skill is then skipped.
                    UAssert.Assert(false, "找策划！！", new string[] { "被动技能没填AttributeChangeSelf", "技能ID：" + list[i] });
                }
                else
                {
                    CSkillConfig.CAttributeChange change = null;
                    if (config.AttributeChangeDic.TryGetValue((byte)Attribute, out change))
                    {
                        if (change.bPercent)
                        {
                            fResult *= change.fValue;
                        }
                        else
                        {
                            fResult += change.fValue;
                        }
                    }
                }
            }
        }
        return fResult;
    }

    public float GetTotalAtrribute(eAttribute Attribute)
    {
        return GetPlayerInfo(Attribute);
    }

    /// <summary>
    /// Adds the bonus of every pet in m_PetDataDic, whether deployed or not.
    /// </summary>
    public float GetPetProperty(eAttribute Attribute)
    {
        float fResult = 0f;
        foreach (KeyValuePair<ushort, CPetData> kvp in Single<CAccountData>.Instance.m_PetDataDic)
        {
            Dictionary<eAttribute, float> petAttr = Single<PetDataManage>.Instance.GetPetAttribute(kvp.Key);
            if (petAttr.ContainsKey(Attribute))
            {
                fResult += petAttr[Attribute];
            }
        }
        return fResult;
    }

    public uint GetCombatValue()
    {
        return m_uiBattleValue;
    }

    /// <summary>
    /// Rejects unknown pet configs, pets that share a model id with an owned pet, and ids already
    /// owned. Otherwise it stores tmp, flags a new pet and updates the pet window.
    /// </summary>
    public void AddPet(ushort petId, CPetData tmp)
    {
        CPetInfo petInfo = Single<GameConfig>.Instance.GetPetInfo(petId);
        if (petInfo == null)
        {
            Debug.Log("Pet == null !!" + petId);
            return;
        }
        foreach (KeyValuePair<ushort, CPetData> kvp in Single<CAccountData>.Instance.m_PetDataDic)
        {
            if (petInfo.usModelID == Single<GameConfig>.Instance.GetPetInfo(kvp.Key).usModelID)
            {
                return;
            }
        }
        if (!Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(petId))
        {
            Single<CAccountData>.Instance.m_PetDataDic.Add(petId, tmp);
            GameMain.Instance.m_bGetNewPet = true;
            if (PetWindow.Instance != null)
            {
                PetWindow.Instance.AddPet(petInfo);
            }
        }
    }

    public void AddEquip(CEquipData data, ulong key)
    {
        // Overwrites any entry already stored under the key.
        m_EquipMap[key] = data;
    }

    public void SubEquip(ulong id)
    {
        if (!m_EquipMap.ContainsKey(id))
        {
            Debug.LogError("背包里没有这个装备：" + id);
            return;
        }
        m_EquipMap.Remove(id);
    }

    /// <summary>
    /// Removes and then adds, so passing the same key twice just replaces the entry. A missing
    /// BeforeKey logs, but the new entry is still added.
    /// </summary>
    public void ReplaceEquip(ulong BeforeKey, CEquipData data, ulong currentKey)
    {
        SubEquip(BeforeKey);
        AddEquip(data, currentKey);
    }

    /// <summary>
    /// The quality selects the skin. If either its weapon or its cloth id is already owned, nothing
    /// is added. Otherwise both ids are stored with the suit and quality, and the task listener is
    /// told.
    /// </summary>
    public void AddFashion(ushort SuitID, byte quality)
    {
        CFashionSuit suitInfo = Single<GameConfig>.Instance.GetFashionSuitInfo(SuitID);
        if (suitInfo == null)
        {
            return;
        }
        if (!suitInfo.fashionSkinDic.ContainsKey(quality))
        {
            return;
        }
        CFashionSkin skin = suitInfo.fashionSkinDic[quality];
        if (m_FashionDataMap.ContainsKey(skin.usWeaponId) || m_FashionDataMap.ContainsKey(skin.usClothId))
        {
            return;
        }
        m_FashionDataMap.Add(skin.usWeaponId, new CFashionSkinType(skin.usWeaponId, SuitID, quality));
        m_FashionDataMap.Add(skin.usClothId, new CFashionSkinType(skin.usClothId, SuitID, quality));
        if (GameMain.Instance.m_Listener != null)
        {
            GameMain.Instance.m_Listener.Invoke(eTaskCompleteType.eCT_FashionSkin);
        }
    }

    public void SubFashion(ushort usFashionID)
    {
        if (!Single<CAccountData>.Instance.m_FashionDataMap.ContainsKey(usFashionID))
        {
            return;
        }
        Single<CAccountData>.Instance.m_FashionDataMap.Remove(usFashionID);
    }

    /// <summary>
    /// Adds the target to recent contacts with a count of 1, unless it is the player or already
    /// listed. The chat window is rebuilt only while it is active. The dictionary and the list
    /// change together.
    /// </summary>
    public void AddChat(CChatInfo info)
    {
        if (info.uiTargetCharID != Single<CAccountData>.Instance.m_uiCharID && !m_RecentlyLinkmanDic.ContainsKey(info.uiTargetCharID))
        {
            CRecentlyLinkmenInfo linkman = new CRecentlyLinkmenInfo();
            linkman.uiCharacterID = info.uiTargetCharID;
            linkman.uiAccountID = info.uiID;
            linkman.strName = info.FromName;
            linkman.btChatNum = 1;
            m_RecentlyLinkmanDic.Add(info.uiTargetCharID, linkman);
            m_RecentlyLinkmanList.Add(info.uiTargetCharID);
            if (ChatWindow.Instance != null && ChatWindow.Instance.gameObject.activeInHierarchy)
            {
                ChatWindow.Instance.InitFriendView();
            }
        }
    }

    /// <summary>
    /// Creates the contact if it is missing, then sets the chat count on the new or existing entry.
    /// </summary>
    public void AddChat(uint characterID, uint accountID, string name, byte ChatNum)
    {
        if (!m_RecentlyLinkmanDic.ContainsKey(characterID))
        {
            CRecentlyLinkmenInfo linkman = new CRecentlyLinkmenInfo();
            linkman.uiCharacterID = characterID;
            linkman.uiAccountID = accountID;
            linkman.strName = name;
            m_RecentlyLinkmanDic.Add(characterID, linkman);
            m_RecentlyLinkmanList.Add(characterID);
        }
        m_RecentlyLinkmanDic[characterID].btChatNum = ChatNum;
    }

    /// <summary>
    /// Drops contacts whose count is 0. The keys are collected first because removing from a
    /// dictionary while enumerating it throws.
    /// </summary>
    public void RemoveChat()
    {
        List<uint> removeList = new List<uint>();
        foreach (KeyValuePair<uint, CRecentlyLinkmenInfo> kvp in m_RecentlyLinkmanDic)
        {
            if (kvp.Value.btChatNum == 0)
            {
                removeList.Add(kvp.Key);
            }
        }
        foreach (uint characterID in removeList)
        {
            m_RecentlyLinkmanDic.Remove(characterID);
            m_RecentlyLinkmanList.Remove(characterID);
        }
    }

    /// <summary>
    /// Resets this session's state, and state held by several managers, before new login data is
    /// read. The level drops to 1, m_iActivityClock goes to -1 to stop regeneration, and the sign
    /// cache is set to uint.MaxValue.
    /// </summary>
    private void OnLogout()
    {
        currentPetID.Clear();
        m_ArtifactDataDic.Clear();
        m_EquipMap.Clear();
        m_GuildCountMap.Clear();
        GameMain.Instance.BtnRootIsOpenDic.Clear();
        m_OperateEventDic.Clear();
        m_WingDic.Clear();
        m_TotalCountMap.Clear();
        m_ItemMap.Clear();
        m_SkillArray.Clear();
        m_ChapterStarList.Clear();
        m_SeniorStarList.Clear();
        m_TaskInHand.Clear();
        m_TaskComplete.Clear();
        m_TaskFinished.Clear();
        m_TaskProcess.Clear();
        m_PetsDic.Clear();
        m_PetDataDic.Clear();
        m_MinesMap.Clear();
        m_EctypeEvaluateMap.Clear();
        m_SevenDaysMap.Clear();
        m_EventPhaseDic.Clear();
        Single<CChatManager>.Instance.Clear();
        Single<CUIManager>.Instance.mailData.Clear();
        Single<CUIManager>.Instance.btNewTitleList.Clear();
        m_EctypeCountMap.Clear();
        m_ShopBuyStateDic.Clear();
        uiSignInfo = 0;
        usEventIdx = 0;
        usAssembleIdx = 0;
        Single<CUIManager>.Instance.cacheSignFlag = uint.MaxValue;
        m_BackNewAdd.Clear();
        FriendList.Clear();
        FriendTipList.Clear();
        m_RecentlyLinkmanDic.Clear();
        m_RecentlyLinkmanList.Clear();
        ApplyFriendDic.Clear();
        RecommendFriendDic.Clear();
        if (m_GuildMemberTipsList != null)
        {
            m_GuildMemberTipsList.Clear();
            m_GuildMemberTipsList = null;
        }
        m_selfMemberData = null;
        m_listGuildSkillId.Clear();
        m_selfGuildInfo = null;
        if (m_listGuildApplyTip != null)
        {
            m_listGuildApplyTip.Clear();
            m_listGuildApplyTip = null;
        }
        batID = 0;
        contrID = 0;
        if (m_applyGuildList != null)
        {
            m_applyGuildList.Clear();
            m_applyGuildList = null;
        }
        m_BossLayerReward.Clear();
        m_NickMap.Clear();
        m_BuyCountMap.Clear();
        m_VipShopSoldMap.Clear();
        m_ucLevel = 1;
        bIsLevelup = false;
        m_iActivityClock = -1;
        Single<ArtifactUtility>.Instance.m_ArtifactCD = null;
        Single<GuideManager>.Instance.ResetAssemble();
        m_ulVIPFlag = 0;
        m_uiVIPPoints = 0;
        m_ucVIPLevel = 0;
        m_PointIndex = 0;
        m_BonusDic.Clear();
        m_FashionDataMap.Clear();
        m_MagicArraySkillDic.Clear();
        m_ArtifactDic.Clear();
        m_FashionWeaponDic.Clear();
        m_FashionClothDic.Clear();
        m_LimitLotteryInfo = null;
        m_onlineGiftInfoDic.Clear();
        autoState = eAuto.None;
        m_ArtifactId = 0;
        m_ucTreeLevel = 0;
        m_uiTreeExp = 0;
        m_RobCountMap.Clear();
        m_usContractCardID = 0;
        m_ulCurContractID = 0;
        m_uiContractCommCD = 0;
        m_ContractMap.Clear();
        ectypeType = EctypeType.Normal;
        Single<CUIManager>.Instance.OpenHomeMenuID = 0;
        GameGlobal.IsItemGuide = false;
        m_BloodDic.Clear();
        NewStageFinishList.Clear();
    }
  
    /// <summary>
    /// Counts the set bits below eStarChestBitStart in the chapter's flag, so higher chest bits are
    /// ignored. For example, flag 23 has bits 0, 1, 2 and 4 set and gives 4. A chapter not yet in
    /// the list gives 0.
    /// </summary>
    public uint GetChapterStarCount(byte btChapterIndex)
    {
        List<uint> uiFlagList = null;
        if (ectypeType == EctypeType.Normal)
            uiFlagList = m_ChapterStarList;
        else if (ectypeType == EctypeType.Elite)
            uiFlagList = m_SeniorStarList;
        if (btChapterIndex < uiFlagList.Count)
        {
			uint StarCount = 0;
			for (int i = 0; i < eStarChest.eStarChestBitStart.GetHashCode(); i++)
            {
				if (((uiFlagList[btChapterIndex] >> i) & 1) != 0)
                {
					StarCount ++;
				}
			}
            return StarCount;
        }
		
        return 0;
    }

    /// <summary>
    /// Uses the normal list only and checks bits 0, 3, 6 and so on, one per group of three stars.
    /// For example, StarTotal 9 checks bits 0, 3 and 6 and returns true only if all three are set.
    /// </summary>
    public bool IsChaoterStar(int chapterIndex)
    {
        CChapterInfo chapterInfo = Single<GameConfig>.Instance.GetChapterInfo(chapterIndex);
        if (chapterIndex < m_ChapterStarList.Count)
        {
            uint uiFlag = m_ChapterStarList[chapterIndex];
            byte count = 0;
            for (byte i = 0; i < chapterInfo.StarTotal / 3; i++)
            {
                if ((uiFlag & (1 << i * 3)) == 1 << i * 3)
                {
                    count++;
                }
            }
            return count == chapterInfo.StarTotal / 3;
        }
        else
        {
            return false;
        }
    }

    public bool IsChapterStarOn(byte btChapterIndex, byte btStarIndex)
    {
        List<uint> uiFlagList = null;
        if (ectypeType == EctypeType.Normal)
            uiFlagList = m_ChapterStarList;
        else if (ectypeType == EctypeType.Elite)
            uiFlagList = m_SeniorStarList;
        if (btChapterIndex < uiFlagList.Count)
        {
            return GameGlobal.BitIsOn(uiFlagList[btChapterIndex], btStarIndex);
        }

        return false;
    }

    public bool IsChapterStarOn(byte ChapterID, byte StarID, EctypeType Type)
    {
        if (Type == EctypeType.Normal)
        {
            if (ChapterID < m_ChapterStarList.Count)
            {
                return GameGlobal.BitIsOn(m_ChapterStarList[ChapterID], StarID);
            }
        }
        else
        {
            if (ChapterID < m_SeniorStarList.Count)
            {
                return GameGlobal.BitIsOn(m_SeniorStarList[ChapterID], StarID);
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the bit in an existing chapter, or appends a new flag when the index equals Count. Any
    /// larger index is ignored, so chapters must be reached in order.
    /// </summary>
    public void SetChapterStarOn(byte btChapterIndex, byte btStarIndex)
    {
        List<uint> uiFlagList = null;
        if (ectypeType == EctypeType.Normal)
            uiFlagList = m_ChapterStarList;
        else if (ectypeType == EctypeType.Elite)
            uiFlagList = m_SeniorStarList;
        if (btChapterIndex < uiFlagList.Count)
        {
            uint uiFlag = uiFlagList[btChapterIndex];
            uiFlagList[btChapterIndex] = GameGlobal.SetBit(uiFlag, btStarIndex, true);
        }

        if (btChapterIndex == uiFlagList.Count)
        {
            uint flag = 0;
            flag = GameGlobal.SetBit(flag, btStarIndex, true);
            uiFlagList.Add(flag);
        }
    }

    public byte GetEctypeEvaluateMap(ushort ucEctypeID)
    {
        if (m_EctypeEvaluateMap.ContainsKey(ucEctypeID))
        {
            return m_EctypeEvaluateMap[ucEctypeID];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Adds count to the play count in m_EctypeCountMap, creating the entry if needed; the evaluate
    /// map is not touched.
    /// </summary>
    public void AddEctypeEvaluateMap(ushort usEctypeID, byte count = 1)
    {
        if (m_EctypeCountMap.ContainsKey(usEctypeID))
        {
            m_EctypeCountMap[usEctypeID] += count;
        }
        else
        {
            m_EctypeCountMap.Add(usEctypeID, count);
        }
    }
	
	public void AddEctypePlayCount(ushort usEctypeID)
	{
		if (m_EctypeCountMap.ContainsKey (usEctypeID))
		{
			m_EctypeCountMap[usEctypeID] ++;
		}
		else
		{
			m_EctypeCountMap.Add (usEctypeID, 1);
		}
	}

    /// <summary>
    /// With Share, the id is rounded down to a hundred, e.g. 10523 becomes 10500, so related ids
    /// read one shared count. A missing id is inserted with 0, so reading changes the map.
    /// </summary>
    public byte GetEctypePlayCount(ushort ucEctypeID, bool Share = false)
    {
        if (Share)
        {
            ucEctypeID = (ushort)(ucEctypeID / 100 * 100);
        }
        if (m_EctypeCountMap.ContainsKey(ucEctypeID))
        {
            return m_EctypeCountMap[ucEctypeID];
        }
        else
        {
            m_EctypeCountMap.Add(ucEctypeID, 0);

            return 0;
        }
    }

    /// <summary>
    /// Decrements only ids that already have an entry.
    /// </summary>
    public void SubEctypePlayCount(ushort ucEctypeID)
    {
        if (m_EctypeCountMap.ContainsKey(ucEctypeID))
        {
            m_EctypeCountMap[ucEctypeID]--;
        }
    }

    /// <summary>
    /// Adds up the counts for ids from 10000 to 10499. The two methods below do the same for 10500
    /// to 11000 and for 15000 to 15099.
    /// </summary>
    public UInt16 GetAllEctypePlayCount()
    {
        UInt16 Count = 0;

        foreach (KeyValuePair<UInt16, byte> kvp in m_EctypeCountMap)
        {
            if (kvp.Key >= 10000 && kvp.Key < 10500)
            {
                Count += (UInt16)kvp.Value;
            }
        }

		return Count;
    }

    public UInt16 GetAllSeniorEctypePlayCount()
    {
        UInt16 Count = 0;
        foreach (KeyValuePair<UInt16, byte> kvp in m_EctypeCountMap)
        {
            if (kvp.Key >= 10500 && kvp.Key < 11001)
            {
                Count += (UInt16)kvp.Value;
            }
        }
        return Count;
    }
    public UInt16 GetAllBackStabPlayCount()
    {
        UInt16 Count = 0;

        foreach (KeyValuePair<UInt16, byte> kvp in m_EctypeCountMap)
        {
            if (kvp.Key >= 15000 && kvp.Key < 15100)
            {
                Count += (UInt16)kvp.Value;
            }
        }
        return Count;
    }

    /// <summary>
    /// Returns Close when the chapter is not in the list, its config is missing or the chest index
    /// is 3 or more. Returns Opened when bit 28 + chest index is set. Otherwise the needed star
    /// count is the key of the chest-index-th entry in enumeration order: with keys 5, 10 and 15,
    /// chest 1 needs 10 stars for CanOpen.
    /// </summary>
    public eChestStatus GetChestStatus(byte btChapterIndex, byte btChestIndex)
    {
        List<uint> uiFlagList = null;
        Dictionary<byte, ushort> chestDic = null;
        if (ectypeType == EctypeType.Elite)
        {
            uiFlagList = m_SeniorStarList;
            
        }
        else if (ectypeType == EctypeType.Normal)
        {
            uiFlagList = m_ChapterStarList;
        }

        if (btChapterIndex >= uiFlagList.Count)
        {
            return eChestStatus.eCS_Close;
        }

        CChapterInfo chapterInfo = Single<GameConfig>.Instance.GetChapterInfo(btChapterIndex);
        if (chapterInfo == null)
        {
            return eChestStatus.eCS_Close;
        }

        if (btChestIndex >= 3)
        {
            return eChestStatus.eCS_Close;
        }
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
            chestDic = chapterInfo.eliteChestDic;
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
            chestDic = chapterInfo.ChestDic;
        byte index = 0;
        // If the dictionary has fewer entries than btChestIndex + 1, index ends as the entry
        // count.
        foreach (var kv in chestDic)
        {
            if (index == btChestIndex)
            {
                index = kv.Key;
                break;
            }
            index++;
        }

        btChestIndex += 28;
        if (GameGlobal.BitIsOn(uiFlagList[btChapterIndex], btChestIndex))
        {
            return eChestStatus.eCS_Opened;
        }
        else
        {
            return (GetChapterStarCount(btChapterIndex) < index) ? eChestStatus.eCS_Close : eChestStatus.eCS_CanOpen;
        }
    }

    public uint GetChapterStarFlag(byte btChapterIndex)
    {
        if (btChapterIndex < m_ChapterStarList.Count)
        {
            return m_ChapterStarList[btChapterIndex];
        }
        return 0;
    }

    /// <summary>
    /// Stores the server's flag for the current ectypeType. It overwrites an existing chapter,
    /// appends when the index equals Count and ignores larger indexes.
    /// </summary>
    public void SetStarAndChestStatus(byte btChapterIndex, uint uiFlag)
    {
        if (ectypeType == EctypeType.Normal)
        {
            if (btChapterIndex < m_ChapterStarList.Count)
            {
                m_ChapterStarList[btChapterIndex] = uiFlag;
            }
            if (btChapterIndex == m_ChapterStarList.Count)
            {
                m_ChapterStarList.Add(uiFlag);
            }
        }
        else if (ectypeType == EctypeType.Elite)
        {
            if (btChapterIndex < m_SeniorStarList.Count)
            {
                m_SeniorStarList[btChapterIndex] = uiFlag;
            }
            if (btChapterIndex == m_SeniorStarList.Count)
            {
                m_SeniorStarList.Add(uiFlag);
            }
        }
    }

    /// <summary>
    /// Returns the last chapter in the list and counts its groups whose first star bit is set. For
    /// example, StarTotal 9 with bits 0 and 3 set gives point 2. An empty list gives (0, 0).
    /// </summary>
    public void GetLastPlayChapterPoint(out byte btChapterID, out byte btPointIndex)
    {
        btChapterID = 0;
        btPointIndex = 0;
        uint flag = 0;
        if (ectypeType == EctypeType.Normal)
        {
            btPointIndex = 0;
            if (m_ChapterStarList == null || m_ChapterStarList.Count == 0)
            {
                return;
            }
            btChapterID = (byte)(m_ChapterStarList.Count - 1);
            flag = m_ChapterStarList[btChapterID];
        }
        else if (ectypeType == EctypeType.Elite)
        {
            btPointIndex = 0;
            if (m_SeniorStarList == null || m_SeniorStarList.Count == 0)
            {
                return;
            }
            btChapterID = (byte)(m_SeniorStarList.Count - 1);
            flag = m_SeniorStarList[btChapterID];
        }
        CChapterInfo chapterInfo = Single<GameConfig>.Instance.GetChapterInfo(btChapterID);
        byte StarCount = 0;
        for (byte i = 0; i < chapterInfo.StarTotal / 3; i++)
        {
            if ((flag & (1 << i * 3)) == 1 << i * 3)
            {
                StarCount++;
            }
        }
        btPointIndex = StarCount;
    }

    /// <summary>
    /// The activity regeneration tick, meant to be called repeatedly. It returns true only when it
    /// added points. The cap is the hero's usActivityMax plus 10 per VIP level; at the cap the
    /// countdown is hidden.
    /// </summary>
    public bool IsUpdateActivity()
    {
        if (m_iActivityClock < 0)
        {
            return false;
        }
        if (!Single<GameConfig>.Instance.m_HeroInfoDic.ContainsKey(Single<CAccountData>.Instance.m_usRoleID))
        {
            return false;
        }
        if (Single<CAccountData>.Instance.m_usActivityValue >= Single<GameConfig>.Instance.m_HeroInfoDic[Single<CAccountData>.Instance.m_usRoleID].usActivityMax + Single<CAccountData>.Instance.m_ucVIPLevel * 10)
        {
            if (HomeWindow.Instance != null)
            {
                HomeWindow.Instance.remainingTime.gameObject.SetActive(false);
            }

            return false;
        }

        // Seconds since the last tick. The countdown shows what is left of the current interval as
        // mm:ss.
        int pastTicks = (int)(Time.realtimeSinceStartup - m_iActivityClock);
        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.remainingTime.gameObject.SetActive(true);
            HomeWindow.Instance.remainingTime.text = string.Format("{0}:{1}", TimeSpan.FromSeconds(GameGlobal.iActivityAddSeconds - pastTicks).Minutes.ToString("00"),
                                                                                TimeSpan.FromSeconds(GameGlobal.iActivityAddSeconds - pastTicks).Seconds.ToString("00"));
        }
        // Counts whole intervals. For example, with an interval of 300 and 650 s elapsed, 2 points
        // are added and the clock restarts now, so the leftover 50 s is not carried over.
        int addActivity = pastTicks / GameGlobal.iActivityAddSeconds;
        if (addActivity > 0)
        {
            m_iActivityClock = (int)Time.realtimeSinceStartup;
            if (m_usActivityValue < Single<GameConfig>.Instance.m_HeroInfoDic[Single<CAccountData>.Instance.m_usRoleID].usActivityMax + Single<CAccountData>.Instance.m_ucVIPLevel * 10)
            {
				addActivity += m_usActivityValue;
				// Clamps the sum to the cap, e.g. a value of 97 with a cap of 100 and 5 points to
				// add gives 100.
				m_usActivityValue = addActivity > Single<GameConfig>.Instance.m_HeroInfoDic [Single<CAccountData>.Instance.m_usRoleID].usActivityMax+Single<CAccountData>.Instance.m_ucVIPLevel*10 ? (ushort)(Single<GameConfig>.Instance.m_HeroInfoDic [Single<CAccountData>.Instance.m_usRoleID].usActivityMax+Single<CAccountData>.Instance.m_ucVIPLevel*10) : (ushort)addActivity;

                if (HomeWindow.Instance != null)
                {
                    HomeWindow.Instance.RefreshPlayerInfo();
                }
                return true;
            }
        }
        return false;
    }

    public void AddActivityValue(ushort value)
    {
        // Adds, then clamps to GameGlobal.ActivityMAX plus 10 per VIP level, which is a different
        // base from the hero cap used in IsUpdateActivity.
        m_usActivityValue += value;
        m_usActivityValue = m_usActivityValue > (ushort)(GameGlobal.ActivityMAX + Single<CAccountData>.Instance.m_ucVIPLevel * 10) ? (ushort)(GameGlobal.ActivityMAX + Single<CAccountData>.Instance.m_ucVIPLevel * 10) : m_usActivityValue;
    }

    public void SetBonusState(eRewardActivityType type, UInt32 value)
    {
        m_BonusDic[(UInt32)type] = value;
    }

    public bool GetBonusState(eRewardActivityType type, ushort index)
    {
        // An unknown type returns false; otherwise the result is bit index of that type's mask.
        if (!m_BonusDic.InDic((UInt32)type))
            return false;
        return GameGlobal.BitIsOn(m_BonusDic[(UInt32)type], index);
    }

    /// <summary>
    /// Undoes the guide swap made in Deserialize. Player must not be null, so this can run only
    /// once per swap.
    /// </summary>
    public void ResetPlayerInfo()
    {
        m_usRoleID = Player.usHeroID;
        m_usFashionWeaponID = Player.usWeaponID;
        m_usFashionClothesID = Player.usFashionID;
        m_usWingID = Player.usWingsID;
        m_SkillArray = Player.skillList;
        m_ucLevel = Player.ucLevel;
        currentPetID = new List<ushort>();
        m_EquipArray = Player.m_EquipArray;
        m_ArtifactId = Player.usGodID;
        m_PetDataDic = tempPetDic;
        Player = null;
        tempPetDic = null;
        m_PointIndex = 0;
    }

    /// <summary>
    /// Finds the lowest quality among the non-empty pieces and rounds it down to 1, 11, 21, 31 or
    /// 41, e.g. lowest 23 gives 21. Values of 51 or more, and 255 when there are no pieces, stay
    /// unchanged. An unknown item returns the name as it was.
    /// </summary>
    public string resetName(CEquipData[] equipArray, string name, bool bReset = false)
    {
        byte[] colorType = new byte[] { 1, 11, 21, 31, 41, 51 };
        byte lessColor = 255;
        if (equipArray == null)
        {
            return name;
        }
        for (int i = 0; i < equipArray.Length; i++)
        {
            if (equipArray[i].usEquipID == 0)
                continue;
            CItem equipInfo = Single<GameConfig>.Instance.GetItemInfo(equipArray[i].usEquipID);
            if (equipInfo == null)
            {
                Debug.LogError("item is none:" + equipArray[i].usEquipID);
                return name;
            }
            lessColor = (byte)Mathf.Min(equipInfo.btQuality, lessColor);
        }
        // The loop stops one short of the end, so 51 serves only as the upper bound of the last
        // bucket.
        for (int i = 0; i < colorType.Length - 1; i++)
        {
            if (lessColor >= colorType[i] && lessColor < colorType[i + 1])
            {
                lessColor = colorType[i];
                break;
            }
        }
        if (bReset)
        {
            // Only with bReset is the bucket stored as the account's own color. Otherwise just the
            // returned string uses it.
            nameColor = (eNameColor)lessColor;
        }
        return SetNameColor((eNameColor)lessColor, name);
    }

    public string SetNameColor(eNameColor nameColor, string name)
    {
        if (name == null)
            return "[ffffff]";
        // Everything up to and including the last ']' is dropped, so recoloring replaces the old
        // tag. For example, "[00ff24]Hero" becomes "Hero" and then "[37c4ff]Hero" for blue.
        if (name.LastIndexOf(']') != -1)
        {
            name = name.Substring(name.LastIndexOf(']') + 1, name.Length - name.LastIndexOf(']') - 1);
        }
        switch (nameColor)
        {
            case eNameColor.eNC_White:
                return "[ffffff]" + name;
            case eNameColor.eNC_Green:
                return "[00ff24]" + name;
            case eNameColor.eNC_Blue:
                return "[37c4ff]" + name;
            case eNameColor.eNC_Purple:
                return "[f837ff]" + name;
            case eNameColor.eNC_Orange:
                return "[ffc000]" + name;
            case eNameColor.eNC_Red:
                return "[e40000]" + name;
            default:
                return "[ffffff]" + name;
        }
    }

    /// <summary>
    /// The skills from m_SkillArray that have guild skill data, in their original order.
    /// </summary>
    public List<ushort> GetGuildPassiveSkills()
    {
        List<ushort> Skills = new List<ushort>();
        for (int i = 0; i < m_SkillArray.Count; i++)
        {
            GuildSkillData data = Single<GameConfig>.Instance.GetGuildSkillData(m_SkillArray[i]);
            if (data == null)
                continue;
            Skills.Add(m_SkillArray[i]);
        }
        return Skills;
    }

    /// <summary>
    /// Rebuilds the invite list from FriendTipList, keeping only tips whose level is at most 5
    /// above the player's.
    /// </summary>
    public void RefreshInviteFriendData()
    {
        m_InviteFriendDic.Clear();
        foreach (KeyValuePair<UInt32, SMsgS2CFriendTip> kvp in FriendTipList)
        {
            SMsgS2CFriendTip friendTip = kvp.Value;
            if (friendTip.Tip.ucLevel <= Single<CAccountData>.Instance.m_ucLevel + 5)
            {
                m_InviteFriendDic.Add(kvp.Key, kvp.Value);
            }
        }
    }

    /// <summary>
    /// Returns the first skill whose btIndex is the dodge type. An unknown skill stops the search
    /// and returns 0, so later skills are not checked.
    /// </summary>
    public ushort GetPlayerDodgeID()
    {
        for (int i = 0; i < m_SkillArray.Count; i++)
        {
            CSkillInfo skill = Single<CSkillManager>.Instance.GetSkillInfo(m_SkillArray[i]);
            if (skill == null)
            {
                Debug.LogError("Skill is null, ID: " + m_SkillArray[i]);
                return 0;
            }

            if (skill.btIndex == eSkillType.eST_DODGESKILL.GetHashCode())
            {
                return m_SkillArray[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// The same search over an arena member's skill list.
    /// </summary>
    public static ushort GetPlayerDodgeID(CArenaMember member)
    {
        for (int i = 0; i < member.skillList.Count; i++)
        {
            CSkillInfo skill = Single<CSkillManager>.Instance.GetSkillInfo(member.skillList[i]);
            if (skill == null)
            {
                Debug.LogError("Skill is null, ID: " + member.skillList[i]);
                return 0;
            }

            if (skill.btIndex == eSkillType.eST_DODGESKILL.GetHashCode())
            {
                return member.skillList[i];
            }
        }

        return 0;
    }

    public bool TotalCountBitOn(eActionCountType type, ushort Index) 
    {
        return GameGlobal.BitIsOn(GetTotalCountMap(type), Index);
    }

    /// <summary>
    /// A missing type is inserted as 0, so reading creates the entry.
    /// </summary>
    public uint GetTotalCountMap(eActionCountType type)
    {
        uint Count = 0;
        if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)type))
        {
            Single<CAccountData>.Instance.m_TotalCountMap.Add((ushort)type, 0);
        }
        Count = m_TotalCountMap[(ushort)type];
        return Count;
    }

    public void SetTotalCountMap(eActionCountType key, uint value)
    {
        if (!m_TotalCountMap.ContainsKey((ushort)key))
        {
            m_TotalCountMap.Add((ushort)key, value);
        }
        else
        {
            m_TotalCountMap[(ushort)key] = value;
        }
    }

    public ushort GetVipShopSoldInfo(ushort id)
    {
        if (m_VipShopSoldMap.ContainsKey(id))
            return m_VipShopSoldMap[id];
        return 0;
    }

    public void SetGoldList(string str)
    {
        // Once the list is full, the oldest message is dropped before the new one is appended.
        if (GoldList.Count >= GameGlobal.GoldDescCount)
        {
            GoldList.RemoveFirst();
        }
        GoldList.AddLast(str);
    }

    /// <summary>
    /// Builds a preset arena member: level 1, the listed equipment ids with no gems, and hero,
    /// weapon, fashion and skills chosen by the hero type. The base attributes come from the
    /// current m_usRoleID's hero, not from heroType. The default case leaves the ids at 0 and the
    /// skill list empty.
    /// </summary>
    public CArenaMember GetTemplate(eHeroType heroType)
    {
        CArenaMember Temple = new CArenaMember();
        Temple.skillList = new List<ushort>();
        Temple.ucLevel = 1;
        Temple.usContractCardID = 0;
        Temple.m_EquipArray = new CEquipData[GameGlobal.EquipMax];
        ushort[] Equips = new ushort[]
        {
            (ushort)1009,
            (ushort)2009,
            (ushort)3009,
            (ushort)4009,
            (ushort)5009,
            (ushort)6009,
            (ushort)0,
            (ushort)0,
        };
        // Equips has eight entries, so an EquipMax above 8 would index past it.
        for (int i = 0; i < GameGlobal.EquipMax; i++)
        {
            CEquipData tmpData = new CEquipData();
            tmpData.usEquipID = Equips[i];
            tmpData.ucEquipLevel = 1;
            tmpData.ucThroughLv = 0;
            tmpData.ucLoseCount = 0;
            for (int j = 0; j < 4; j++)
            {
                tmpData.GemArray[j] = 0;
            }
            Temple.m_EquipArray[i] = tmpData;
        }
        //设置角色基础属性
        CHeroInfo hero = Single<GameConfig>.Instance.GetHeroInfo(m_usRoleID);
        if (hero == null)
        {
            Debug.LogError("not find roleID" + m_usRoleID);
        }
        Temple.AtrributeMap = hero.AttributesMap;

        switch (heroType)
        {
            case eHeroType.eZhanshi:
                {
                    Temple.usHeroID = 1259;
                    Temple.usWeaponID = 12;
                    Temple.usWingsID = 0;
                    Temple.usFashionID = 32;
                    Temple.skillList.Add(12000);
                    Temple.skillList.Add(12199);
                    Temple.skillList.Add(12299);
                    Temple.skillList.Add(12399);
                    Temple.skillList.Add(12499);
                    Temple.skillList.Add(12099);
                }
                break;
            case eHeroType.eChuidun:
                {
                    Temple.usHeroID = 1159;
                    Temple.usWeaponID = 11;
                    Temple.usWingsID = 0;
                    Temple.usFashionID = 31;
                    Temple.skillList.Add(11000);
                    Temple.skillList.Add(11199);
                    Temple.skillList.Add(11299);
                    Temple.skillList.Add(11399);
                    Temple.skillList.Add(11499);
                    Temple.skillList.Add(11099);
                }
                break;
            case eHeroType.eCike:
                {
                    Temple.usHeroID = 1559;
                    Temple.usWeaponID = 15;
                    Temple.usWingsID = 0;
                    Temple.usFashionID = 35;
                    Temple.skillList.Add(15000);
                    Temple.skillList.Add(15199);
                    Temple.skillList.Add(15299);
                    Temple.skillList.Add(15399);
                    Temple.skillList.Add(15499);
                    Temple.skillList.Add(15099);
                }
                break;
            default:
                break;
        }
        return Temple;
    }

    /// <summary>
    /// Returns 0 when there is no artifact, no artifact config, no real skill, or the skill's level
    /// is 0.
    /// </summary>
    public ushort GetGodSkillID()
    {
        if (m_ArtifactId == 0)
        {
            return 0;
        }
        CArtifactInfo artifactInfo = Single<GameConfig>.Instance.GetArtifactInfo(m_ArtifactId);

        if (artifactInfo == null)
        {
            return 0;
        }

        CSkillInfo skillInfo = Single<ArtifactUtility>.Instance.GetRealSkill(artifactInfo);

        if (skillInfo == null)
        {
            return 0;
        }

        if (skillInfo.btLevel == 0)
        {
            return 0;
        }
        return skillInfo.usSkillID;
    }

    /// <summary>
    /// Every energy change resets the artifact cooldown timer and refreshes the red points.
    /// </summary>
    public void AddArtifactEnergy(uint energy)
    {
        m_ArtifactEnergy += energy;

        Single<ArtifactUtility>.Instance.SetCDTime();

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OnRefreshArtifaceRedPoint();
        }
        if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeInHierarchy)
        {
            ArtifactWindow.Instance.SetRedPointUI();
        }
    }

    public void SubArtifactEnergy(uint energy)
    {
        m_ArtifactEnergy -= energy;

        Single<ArtifactUtility>.Instance.SetCDTime();

        if (HomeWindow.Instance != null)
        {
            HomeWindow.Instance.OnRefreshArtifaceRedPoint();
        }
        if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeInHierarchy)
        {
            ArtifactWindow.Instance.SetRedPointUI();
        }
    }

    /// <summary>
    /// Sends the difference through Sub or Add so their side effects run. For example, going from
    /// 80 to 50 calls Sub(30), and an equal value calls Add(0).
    /// </summary>
    public void SetArtifactEnergy(uint energy)
    {
        if (m_ArtifactEnergy > energy)
        {
            SubArtifactEnergy(m_ArtifactEnergy - energy);
        }
        else
        {
            AddArtifactEnergy(energy - m_ArtifactEnergy);
        }
    } 

    /// <summary>
    /// A job title value of 2 counts as founder. Missing member data logs and returns false.
    /// </summary>
    public bool IsFounder()
    {
        if (m_selfMemberData == null)
        {
            Debug.LogError("m_selfMemberData is none");
            return false;
        }
        return m_selfMemberData.info.btJobTitle == 2;
    }

    /// <summary>
    /// Checks in this order: guild present, founder (showing a message if not), war open, and then
    /// IsWarCD.
    /// </summary>
    public bool IsWar()
    {
        if (m_selfGuildInfo == null)
        {
            Debug.LogError("m_selfGuildInfo is none");
            return false;
        }
        if (!IsFounder())
        {
            MGUtility.Message(Language.Get("10882"));
            return false;
        }
        if (!Single<GameConfig>.Instance.m_GuildWar.IsWarOpen())
        {
            return false;
        }
        if (!m_selfGuildInfo.IsWarCD())
        {
            return false;
        }
        return true;

    }

    public DateTime CurWarTime()
    {
        if (m_selfGuildInfo == null)
        {
            Debug.LogError("selfGuild is none");
            return new DateTime();
        }
        // Without a guild, the method logs and returns a default DateTime.
        return m_selfGuildInfo.NextWarTime(Single<GameConfig>.Instance.m_GuildWar.WarDuration);
    }

    /// <summary>
    /// The furnace cooldowns are unix seconds kept in m_TotalCountMap, and a missing entry is
    /// inserted as 0. IsAtkFurnaceCD and IsDefFurnaceCD compare the converted time with
    /// GameGlobal.Now.
    /// </summary>
    public uint AtkFurnaceCD()
    {
        if (!m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_AttFurnaceCD))
        {
            m_TotalCountMap.Add((ushort)eActionCountType.eACT_AttFurnaceCD, 0);
        }
        return m_TotalCountMap[(ushort)eActionCountType.eACT_AttFurnaceCD];
    }

    public uint DefFurnaceCD()
    {
        if (!m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_DefFurnaceCD))
        {
            m_TotalCountMap.Add((ushort)eActionCountType.eACT_DefFurnaceCD, 0);
        }
        return m_TotalCountMap[(ushort)eActionCountType.eACT_DefFurnaceCD];
    }

    public bool IsAtkFurnaceCD()
    {
        return GameGlobal.ConvertDateTime(AtkFurnaceCD()) > GameGlobal.Now;
    }

    public bool IsDefFurnaceCD()
    {
        return GameGlobal.ConvertDateTime(DefFurnaceCD()) > GameGlobal.Now;
    }

    /// <summary>
    /// Returns the force of the normal scene at the selected chapter and map point. m_MapPointIndex
    /// must be a valid index into listMap.
    /// </summary>
    public uint SelectCurrentSceneForce()
    {
        CChapterInfo ChapterInfo = Single<GameConfig>.Instance.GetChapterInfo(m_ChapterIndex);
        if (ChapterInfo == null)
        {
            Debug.LogError("not find CChapterInfo");
            return 0;
        }
        CChapterInfo.CMapPoint SelectMapPoint = ChapterInfo.listMap[m_MapPointIndex];
        if (SelectMapPoint == null)
        {
            Debug.LogError("not find CMapPoint");
            return 0;
        }
        if (!SelectMapPoint.sceneInfo.ContainsKey(EctypeType.Normal))
        {
            Debug.LogError("not find sceneInfo Normal");
            return 0;
        }
        return SelectMapPoint.sceneInfo[EctypeType.Normal].uiForce;
    }

    /// <summary>
    /// Returns the value from the first task group that contains the type, in enumeration order, or
    /// 0.
    /// </summary>
    public uint GetTaskProcess(eTaskCompleteType type)
    {
        foreach (var itor in m_TaskProcess)
        {
            if (itor.Value.ContainsKey((ushort)type))
            {
                return itor.Value[(ushort)type];
            }
        }
        return 0;
    }

    /// <summary>
    /// True when the key is one of the worn slot keys.
    /// </summary>
    public bool GetEquipKey(ulong key)
    {
        for (int index = 0; index < m_EquipKeyArray.Length; index++)
        {
            if (m_EquipKeyArray[index] == key)
                return true;
        }
        return false;
    }

    public CEquipData GetEquipMap(ulong key)
    {
        if (!m_EquipMap.ContainsKey(key))
        {
            Debug.Log("not findKey" + key);
            return null;
        }
        return m_EquipMap[key];
    }

    /// <summary>
    /// Counts the slots that carry the suit id. A count of 0 always returns true.
    /// </summary>
    public bool IsMeetSuitCount(ushort suitId, byte count)
    {
        byte cnt = 0;
        for (int i = 0; i < m_SuitArray.Length; i++)
        {
            if (m_SuitArray[i] == suitId)
            {
                cnt++;
            }
        }
        return cnt >= count;
    }
    public CEquipData GetEquipData(ulong id)
    {
        CEquipData data = null;
        if (m_EquipMap.TryGetValue(id, out data))
            return data;
        // An id of 0 returns null without logging.
        if (id != 0)
            Debug.LogError("背包里没有该装备：" + id);
        return null;
    }
    public CArtifactData GetArtifactData(ushort id)
    {
        CArtifactData data = null;
        if (m_ArtifactDataDic.TryGetValue(id, out data))
            return data;
        return null;
    }

    public bool IsFinishGuide(ushort id)
    {
        return NewStageFinishList.Contains(id);
    }

    /// <summary>
    /// Ignores ids that are already done. Otherwise it records the id locally, sends the save
    /// request and reports the step to the SDK.
    /// </summary>
    public void SaveGuide(ushort id)
    {
        if (IsFinishGuide(id))
        {
            return;
        }
        NewStageFinishList.Add(id);
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_SAVE_NEWBIEINFO);
        msg.PushU16(id);
        msg.SendMsgToServer(false, -1f, null);
        GameMain.GetSDKManager().SubmitDate("newGuide", id.ToString(), string.Empty);
    }
}
