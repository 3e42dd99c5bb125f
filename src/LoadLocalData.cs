/*
 * Decodes packed config files into text, sorts each one by file name into one of four
 * dictionaries, and later sends a chosen dictionary to the parsers that fill the config managers.
 * InitResourceInfo must run first: InitResourceDic takes the decode key from it, and without it
 * InitResourceDic logs an error and stores nothing. Skill.xml and Item.txt are stored twice, the
 * second copy under the name plus "1", so that LoadConfigData can send each copy to a different
 * call. SetResouceInfo then passes every entry of the Start, Home or Scene dictionary to
 * LoadConfigData, which picks the parser by exact key match.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
public class LoadLocalData
{
    
    /// <summary>
    /// Supplies m_ucDataSz, the decode seed passed to GetDataStr. It stays null until
    /// InitResourceInfo is called.
    /// </summary>
    private CResouceInfo m_ResouceInfo;
    /// <summary>
    /// Each dictionary maps a file name, or a name with "1" appended, to its decoded text. Files go
    /// into these dictionaries by name so that each phase parses only its own files.
    /// </summary>
    public Dictionary<string, string> ResourceDicForInterface = new Dictionary<string, string>();
    public Dictionary<string, string> ResourceDicForStart = new Dictionary<string,string>();
    public Dictionary<string, string> ResourceDicForHome = new Dictionary<string,string>();
    public Dictionary<string, string> ResourceDicForScene = new Dictionary<string,string>();
    /// <summary>
    /// Selects which dictionary SetResouceInfo walks.
    /// </summary>
    public enum LoadState
    { 
        Start,
        Home,
        Scene
    }

    /// <summary>
    /// Must be called before InitResourceDic. The stored info's seed is used for every later
    /// decode.
    /// </summary>
    public void InitResourceInfo(CResouceInfo info)
    {
        m_ResouceInfo = info;
    }

   
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so storing the same file twice without a new
    /// instance throws ArgumentException. Names matching no branch are decoded and then dropped.
    /// </summary>
    public void InitResourceDic(string fileName, byte[] bytes)
    {
        if (m_ResouceInfo == null)
        {
            Debug.LogError("resouce is none");
            return;
        }
        // Decoding runs before the name check and overwrites the caller's bytes in place.
        string WwwContext = GetDataStr(bytes,m_ResouceInfo.m_ucDataSz);
        // Parsed by CBehaviorTreeManager when the Scene dictionary is loaded.
        if (fileName == "AI.xml") ResourceDicForScene.Add(fileName, WwwContext);
        else if (fileName == "Skill.xml")
        {
            // The plain key goes to Home and reaches LoadConfig2. The "1" key goes to Scene and
            // reaches LoadConfig3, so each phase runs its own parse of the same text.
            ResourceDicForHome.Add(fileName, WwwContext);
            ResourceDicForScene.Add(fileName + "1", WwwContext);
        }
        else if (fileName == "DmgSttleFml.txt") ResourceDicForScene.Add(fileName, WwwContext);
        else if (fileName == "SceneCfg.xml") ResourceDicForStart.Add(fileName, WwwContext);
        else if (fileName == "Monster.txt") ResourceDicForScene.Add(fileName, WwwContext);
        else if (fileName == "Hero.txt") ResourceDicForInterface.Add(fileName, WwwContext);
        else if (fileName == "CharacterJob.xml") ResourceDicForInterface.Add(fileName, WwwContext);
        else if (fileName == "NameGenerate.xml") ResourceDicForStart.Add(fileName, WwwContext);
        else if (fileName == "MapInfo.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "GiftInfo.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Item.txt")
        {
            // The plain key goes to Interface. The "1" key goes to Home, and both keys end in
            // LoadItemInfo.
            ResourceDicForInterface.Add(fileName, WwwContext);
            ResourceDicForHome.Add(fileName + "1", WwwContext);
        }
        else if (fileName == "Fashion.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Magic.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "FashionPlus.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Task.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "ClientRand.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "ShopItem.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Pet.txt") ResourceDicForStart.Add(fileName, WwwContext);
        else if (fileName == "Guide.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "LevelLock.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "BossTowerInfo.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Story.xml") ResourceDicForScene.Add(fileName, WwwContext);
        else if (fileName == "MaterialOrigin.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "SpiritWorldInfo.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "VIP.txt") ResourceDicForStart.Add(fileName, WwwContext);
        else if (fileName == "Suit.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Pay.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "DarkDoorInfo.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "FamInfo.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "BuyCount.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Sign.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Titleinfo.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "GemInfo.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "Hint.txt") ResourceDicForInterface.Add(fileName, WwwContext);
        else if (fileName == "Guild.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "FallenNestInfo.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "PitfallInfo.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "GoldLandInfo.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "ArenaReward.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "ShopView.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "LoadingTips.xml") ResourceDicForStart.Add(fileName, WwwContext);
        else if (fileName == "GuideLevel.txt") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "HomeBtn.mxl") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "LifeWellsInfor.xml") ResourceDicForHome.Add(fileName, WwwContext);
        else if (fileName == "GoldInfo.xml") ResourceDicForHome.Add(fileName, WwwContext);
    }


    /// <summary>
    /// Dictionaries are not cleared, so a second call with the same state parses the same files
    /// again. Files are handled in Dictionary enumeration order, which is unspecified.
    /// </summary>
    public void SetResouceInfo(LoadState state)
    {
        switch (state)
        {
            case LoadState.Start:
                foreach (KeyValuePair<string, string> pair in ResourceDicForStart)
                {
                    LoadConfigData(pair.Key, pair.Value);
                }
                break;
            case LoadState.Home:
                foreach (KeyValuePair<string, string> pair in ResourceDicForHome)
                {
                    LoadConfigData(pair.Key, pair.Value);
                }
                break;
            case LoadState.Scene:
                foreach (KeyValuePair<string, string> pair in ResourceDicForScene)
                {
                    LoadConfigData(pair.Key, pair.Value);
                }
                break;

        }
        
    }

    /// <summary>
    /// Each branch matches one key exactly. Keys with no branch do nothing. Only the Skill.xml1 and
    /// both Item branches log the elapsed seconds.
    /// </summary>
    public void LoadConfigData(string fileName,string WwwContext)
    {
        if (fileName == "AI.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // AI.xml text goes to CBehaviorTreeManager.ParseFile.
            Single<CBehaviorTreeManager>.Instance.ParseFile(WwwContext);

        }
        else if (fileName == "Skill.xml")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home copy of Skill.xml, stored under the plain name.
            Single<CSkillManager>.Instance.LoadConfig2(WwwContext);
        }

        else if (fileName == "Skill.xml1")
        {

            float begintime = Time.realtimeSinceStartup;
            // Scene copy of Skill.xml, stored under "Skill.xml1". The log shows the parse time in
            // seconds.
            Single<CSkillManager>.Instance.LoadConfig3(WwwContext);
            LogMgr.Log("end load skill Scene" + (Time.realtimeSinceStartup - begintime), LogType.Log);
        }
        else if (fileName == "DmgSttleFml.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // The damage formula text also goes to CSkillManager, during the Scene phase.
            Single<CSkillManager>.Instance.LoadFormula(WwwContext);
        }
        else if (fileName == "SceneCfg.xml")
        {

            float begintime = Time.realtimeSinceStartup;
            // Loaded in the Start phase.
            Single<GameConfig>.Instance.LoadSceneDataInfo(WwwContext);

        }
        else if (fileName == "Monster.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Loaded in the Scene phase.
            Single<GameConfig>.Instance.LoadMonsterInfo(WwwContext);
        }
        else if (fileName == "Hero.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // Comes from the Interface dictionary.
            Single<GameConfig>.Instance.LoadHeroInfo(WwwContext);
        }
        else if (fileName == "CharacterJob.xml")
        {

            float begintime = Time.realtimeSinceStartup;
            // Comes from the Interface dictionary.
            Single<GameConfig>.Instance.LoadCharacterJobInfo(WwwContext);

        }
        else if (fileName == "NameGenerate.xml")
        {

            float begintime = Time.realtimeSinceStartup;
            // Loaded in the Start phase.
            Single<GameConfig>.Instance.LoadNameGenerateInfo(WwwContext);

        }
        else if (fileName == "MapInfo.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadConfigMapInfo(WwwContext);
        }
        else if (fileName == "GiftInfo.xml")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadConfigGiftInfo(WwwContext);
        }

        else if (fileName == "Item.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Interface copy of Item.txt. It runs the same LoadItemInfo as the Home copy below.
            Single<GameConfig>.Instance.LoadItemInfo(WwwContext);
            LogMgr.Log("end load item begin" + (Time.realtimeSinceStartup - begintime), LogType.Log);
        }
        else if (fileName == "Item.txt1")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home copy, stored under "Item.txt1". Whether a second LoadItemInfo call replaces or
            // adds to the first depends on GameConfig.
            Single<GameConfig>.Instance.LoadItemInfo(WwwContext);
            LogMgr.Log("end load item home" + (Time.realtimeSinceStartup - begintime), LogType.Log);
        }


        else if (fileName == "Fashion.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadFashionInfo(WwwContext);
        }
        else if (fileName == "Magic.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Magic.txt is parsed by LoadMagicArrayInfo.
            Single<GameConfig>.Instance.LoadMagicArrayInfo(WwwContext);
        }

        else if (fileName == "FashionPlus.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadFashionPlusInfo(WwwContext);
        }
        else if (fileName == "LoginPet.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            Single<GameConfig>.Instance.LoadLoginPetInfo(WwwContext);
        }
        else if (fileName == "Task.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadTaskInfo(WwwContext);
        }
        else if (fileName == "ClientRand.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadClientRandInfo(WwwContext);
        }
        else if (fileName == "ShopItem.xml")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadShopItemInfo(WwwContext);
        }

        else if (fileName == "Pet.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Pet.txt is stored in the Start dictionary and parsed by CPetsManager, not
            // GameConfig.
            Single<CPetsManager>.Instance.LoadPetInfo(WwwContext);
        }

        else if (fileName == "LevelLock.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadLevelLock(WwwContext);
        }

        else if (fileName == "BossTowerInfo.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadBossTowerInfo(WwwContext);
        }
        else if (fileName == "Story.xml")
        {

            float begintime = Time.realtimeSinceStartup;
        }
        else if (fileName == "MaterialOrigin.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadMaterialOrigin(WwwContext);

        }
        else if (fileName == "SpiritWorldInfo.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadSpiritWorldInfo(WwwContext);
        }
        else if (fileName == "VIP.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // VIP.txt is stored in the Start dictionary, so its data is parsed in the Start phase,
            // before the Home files.
            Single<GameConfig>.Instance.LoadVipInfo(WwwContext);
        }
        else if (fileName == "Suit.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadSuitInfo(WwwContext);
        }
        else if (fileName == "Pay.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadPayInfo(WwwContext);
        }
        else if (fileName == "DarkDoorInfo.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // DarkDoorInfo.xml is parsed by LoadDarkPortalInfo.
            Single<GameConfig>.Instance.LoadDarkPortalInfo(WwwContext);

        }

        else if (fileName == "FamInfo.txt")
        {

            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadFamInfo(WwwContext);
        }

        else if (fileName == "BuyCount.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadBuyCount(WwwContext);

        }

        else if (fileName == "Sign.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // Sign.xml is parsed by LoadSignInConfig.
            Single<GameConfig>.Instance.LoadSignInConfig(WwwContext);

        }

        else if (fileName == "Titleinfo.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadTitleinfoConfig(WwwContext);

        }

        else if (fileName == "GemInfo.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadGemInfoConfig(WwwContext);

        }

        else if (fileName == "Hint.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // Hint.txt comes from the Interface dictionary and is parsed by LoadMessageConfig.
            Single<GameConfig>.Instance.LoadMessageConfig(WwwContext);

        }

        else if (fileName == "Guild.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // Guild.txt is parsed by LoadLegionConfig.
            Single<GameConfig>.Instance.LoadLegionConfig(WwwContext);

        }

        else if (fileName == "FallenNestInfo.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadFallenNestInfoConfig(WwwContext);

        }

        else if (fileName == "PitfallInfo.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadPitfallInfoConfig(WwwContext);

        }

        else if (fileName == "GoldLandInfo.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // GoldLandInfo.xml is parsed by LoadGoldNationConfig.
            Single<GameConfig>.Instance.LoadGoldNationConfig(WwwContext);

        }

        else if (fileName == "LifeWellsInfor.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // LifeWellsInfor.xml is parsed by LoadCapacityInfoConfig.
            Single<GameConfig>.Instance.LoadCapacityInfoConfig(WwwContext);

        }
        else if (fileName == "GoldInfo.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadGoldInfoConfig(WwwContext);

        }
        else if (fileName == "ArenaReward.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadArenaRewardConfig(WwwContext);

        }

        else if (fileName == "ShopView.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadShopViewConfig(WwwContext);

        }
        else if (fileName == "LoadingTips.xml")
        {
            float begintime = Time.realtimeSinceStartup;
            // LoadingTips.xml is stored in the Start dictionary, so its data is parsed in the
            // Start phase.
            Single<GameConfig>.Instance.LoadLoadingTips(WwwContext);

        }
        else if (fileName == "GuideLevel.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // Home phase.
            Single<GameConfig>.Instance.LoadGuideLevelConfig(WwwContext);

        }
        else if (fileName == "VIPShopItem.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // InitResourceDic stores nothing under this name, so this branch runs only when
            // LoadConfigData is called with it directly.
            Single<GameConfig>.Instance.LoadVipShopInfo(WwwContext);
        }
        else if (fileName == "LoginGift.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // LoginGift.txt is parsed by LoadTomorrowGiftInfo. InitResourceDic stores nothing
            // under this name, so only a direct call reaches this branch.
            Single<GameConfig>.Instance.LoadTomorrowGiftInfo(WwwContext);
        }
        else if (fileName == "HomeBtn.xml")
        {
            Debug.Log("11111");
            float begintime = Time.realtimeSinceStartup;
        }
        else if (fileName == "MainFuncConfig.txt")
        {
            float begintime = Time.realtimeSinceStartup;
            // InitResourceDic stores nothing under this name either, so this branch runs only on a
            // direct call.
            Single<GameConfig>.Instance.LoadMainFuncConfig(WwwContext);
        }


    }


    /// <summary>
    /// Undoes a rolling XOR in place. Each byte is XORed with the key, and the key then becomes the
    /// byte just decoded. A code of 0 skips decoding. For example, seed 3 and bytes [5, 6] give 5^3
    /// = 6, the key becomes 6, and 6^6 = 0.
    /// </summary>
    string GetDataStr(byte[] datas,byte code)
    {
        if (code != 0)
        {
            for (int i = 0; i < datas.Length; ++i)
            {
                byte b = datas[i];
                datas[i] = (byte)(datas[i] ^ code);
                // b ^ code equals the decoded byte, so each byte's key is the previous plain byte.
                code = (byte)(b ^ code);

            }
        }
        // The bytes are read as UTF-8, and Trim removes leading and trailing whitespace.
        return Encoding.UTF8.GetString(datas).Trim();

    }

}
