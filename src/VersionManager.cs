/*
 * Drives the startup update screen: it resolves server addresses, compares the server's
 * Version.obj resource manifest with the copies found at GameGlobal.PathURL and
 * GameGlobal.ReadPlatformPath, downloads changed files into GameGlobal.WritePlatformPath, decodes
 * every .txt/.xml data file into the game's config singletons and finally shows the notice board.
 * The work is chained through coroutines: checkVersion picks a comparison routine, StartUpdate and
 * checkResouceInfo download the queued names, ReadResource loads data while LoadLanguag loads the
 * icon bundle, and NoticePost fetches notices. verState, the download counters and the shared www
 * field are written by these coroutines and read every frame by Update to drive the progress bar
 * and labels. Failures go through MessageWindow, whose confirm callbacks retry a step, quit, or
 * open the client download link.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Phases of the update screen; Update picks its progress text from the current value, and eVS_Max
/// (set in Awake) falls into Update's final else branch, which shows only the load counters and www
/// progress.
/// </summary>
public enum eVersionState
{
    eVS_Config = 0,
    eVS_Detection = 1,
    eVS_Configuration = 2,
    eVS_LoadInfo = 3,
    eVS_Overdue = 4,
    eVS_Max
};

/// <summary>
/// The static Instance is set in Awake, so other objects can reach the screen once it has woken.
/// Most fields below are written by one coroutine and read by a later one or by Update, so their
/// values depend on how far the startup chain has run.
/// </summary>
public class VersionManager : BaseWindow
{
    public static VersionManager Instance { get; private set; }

    public UITexture login;
    /// <summary>
    /// Current phase; Update reads it every frame to choose which counters feed the progress bar.
    /// </summary>
    private eVersionState verState;

    public UITexture Background;
    public UILabel LoadingInfoLbl;
    public UILabel LoadingInfoTitle;
    public UISlider LoadingSliderBar;
    public UILabel lblNotice;
    public UILabel versionNo;

    public GameObject noticeRoot;
    public GameObject btnOK;
    //资源加载索引
    private int nIndex = 0;

    private string PacketPath = string.Empty;
    /// <summary>
    /// Shared request handle used by LoadCheckInfo, LoadTxtInfo and checkResouceInfo; Update reads
    /// its progress while it is non-null, so every user disposes and nulls it when done.
    /// </summary>
    private WWW www;
    //服务器资源信息
    private CResouceInfo m_ResouceInfo;
    //本地资源信息
    private CResouceInfo LocalInfo;
    // old version
    private CResouceInfo TempInfo;

    //下载总数
    private int downloadTotalCount = 0;
    //下载索引
    private int downloadCurrentIndex = 0;
    //资源总大小
    private uint uiTotalResourceSize = 0;
    /// <summary>
    /// Bytes downloaded so far, summed from manifest sizes in checkResouceInfo; it is never reset
    /// on retry, so files finished before a network error stay counted.
    /// </summary>
    private uint curResourceSize = 0;
    //是否加载文件大小总数完成
    private bool bLoadingDownloadSizeFinish = false;
    //所有资源都需要下载
    private bool isDownloadsAllFile = false;
    //更新资源列表
    private List<string> needUpdateResourceList = null;

    /// <summary>
    /// The Header attribute only labels the inspector; the dictionary itself is rebuilt by
    /// initNotice, keyed by each notice's position in the server reply.
    /// </summary>
    [Header("公告")]
    public Dictionary<byte, SNoticeItem> noticeDic;

    public GameObject noticeLeftRoot;
    public UIGrid noticeGrid;
    public UIScrollView scrollView;
    public GameObject selectEff;
    /// <summary>
    /// Prefab for one notice entry in the left list, loaded from Resources in Awake and cloned once
    /// per notice.
    /// </summary>
    GameObject NoticeSelectPre = null;

    public GameObject m_objLeftNotice;
    public GameObject m_objRightNotice;
    //服务器IP等信息
    private CConfig config;
    private GameObject m_TopTitle;
    //check判断标识
    private bool isCheck;
    /// <summary>
    /// Holds the text of download.txt after LoadTxtInfo succeeds; checkVersion declares its own
    /// local of the same name.
    /// </summary>
    private string url;
    /// <summary>
    /// URL of the language icon bundle; ReadConfig builds a server path, ReadResource replaces it
    /// with a GetFullPath result, and LoadLanguag may switch it to the ZH fallback.
    /// </summary>
    private string languagPath;
    /// <summary>
    /// Index in needUpdateResourceList where checkResouceInfo resumes; stored when a download fails
    /// so a retry skips files already saved.
    /// </summary>
    int resourceLoadindex = 0;
    private float timestart;

    void Awake()
    {
        // base.Awake runs before Instance is published, so the window base is set up before
        // anything reaches this screen through Instance.
        base.Awake(false);
       
        Instance = this;
        // eVS_Max keeps Update in its default branch until checkVersion or a comparison routine
        // sets a real phase.
        verState = eVersionState.eVS_Max;
        GetComponent<AudioSource>().Play();
        NoticeSelectPre = Resources.Load<GameObject>("NoticeSelect");
        PacketPath = "jar:file://" + Application.dataPath + "!/assets/";
        // Downloads are written straight into this folder with File.WriteAllBytes, which needs the
        // directory to exist.
        if (!Directory.Exists(GameGlobal.WritePlatformPath))
        {
            Directory.CreateDirectory(GameGlobal.WritePlatformPath);
        }

        if (UI_Languag.Instance!=null)
        {
            UI_Languag.Instance.gameObject.SetActive(false);
        }
      
        //隐藏
        noticeRoot.gameObject.SetActive(false);
        noticeLeftRoot.gameObject.SetActive(false);
        //显示进度条
        LoadingSliderBar.gameObject.SetActive(true);
        btnOK.SetActive(false);
        // The OK button only appears after notices load; pressing it hides this screen, forces a
        // collection to drop the update data, and hands control to the login UI.
        UIEventListener.Get(btnOK).onClick = delegate(GameObject go)
        {
            LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);
            base.gameObject.SetActive(false);
            System.GC.Collect();
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Login;
        };
        //初始化差异化渠道信息
        config = Single<FenleVexConfig>.Instance.GetCurConfig();
        // On a null config the method returns before the title lookup, so m_TopTitle stays null
        // and PlayTitleAnimation would receive null.
        if (config == null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
            return;
        }
        //标题
        m_TopTitle = transform.Find("noticeRoot/RightWidget/UIStretch/Border/TopTitleBar/TopTitle").gameObject;
        
    }

    /// <summary>
    /// Shows the localized logo when one applies, then enters the chain at checkVersion, which uses
    /// whatever GameGlobal.WebAssetsBundleRootURL holds at that moment.
    /// </summary>
    void Start()
    {
        //已经登陆过而且已经加载过图标
        if (MGUtility.IsShowIcon() && UI_Languag.Instance!=null)
        {
            // The logo texture name is "UI/Logo" followed by the language code name, so each
            // language needs its own resource.
            Texture icon = Resources.Load("UI/Logo" + GameGlobal.lc.ToString()) as Texture;

            if (icon != null)
            {
                login.mainTexture = icon;
                login.MakePixelPerfect();
                // The logo is hidden for several channel checks and for the channel whose
                // description is "dnyMZW", even when the texture loads.
                login.gameObject.SetActive(!MGUtility.IsJTEN() && !MGUtility.IsJTZH() && !MGUtility.IsBrilaren() && Single<FenleVexConfig>.Instance.GetCurConfig().m_strDesc != "dnyMZW");  
            }
        }
        

        StartCoroutine(checkVersion());
    }

    /// <summary>
    /// Fetches a text value and compares it with config.m_iInnerCopy; a match sets isCheck, which
    /// later makes ReadConfig point the resource root at the AndroidCheck folder instead of
    /// Android. Any error or non-integer reply leaves isCheck false.
    /// </summary>
    IEnumerator LoadCheckInfo(string text)
    {
        www = new WWW(text);
        yield return www;

        if (www.error == null)
        {
            string check = www.text;
            int checkId;

            if (int.TryParse(check, out checkId))
            {
                if (checkId == config.m_iInnerCopy)
                    isCheck = true;
            }
        }

        www.Dispose();
        www = null;
        Debug.Log("isCheck" + isCheck);
        //获取download地址
        string svlist = string.Format(config.m_strUrlHead,"download.txt");
        // UrlWithRandomSeed is applied to each server text fetch, so its result is the URL
        // actually requested.
        svlist = GameGlobal.UrlWithRandomSeed(svlist);
        StartCoroutine(LoadTxtInfo(svlist));
    }

    /// <summary>
    /// Stores the download.txt reply in url; on error it shows a message but still continues to
    /// LoadConfig, so the chain is never cut at this step.
    /// </summary>
    IEnumerator LoadTxtInfo(string text)
    {
        www = new WWW(text);
        yield return www;

        if (www.error == null)
        {
            url = www.text;

            Debug.Log(url);
        }
        else
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("DOWNLOAD_NOT_FIND"));
            }
        }

        www.Dispose();
        www = null;

        LoadConfig();
    }

    /// <summary>
    /// Builds the Config.txt URL from the same channel template and hands it to ReadConfig.
    /// </summary>
    void LoadConfig()
    {
        string path = string.Empty;
        path = string.Format(config.m_strUrlHead, "Config.txt");
        path = GameGlobal.UrlWithRandomSeed(path);
        StartCoroutine(ReadConfig(path));
    }

    /// <summary>
    /// Reads Config.txt, a '|'-separated list of key=value pairs of which only the first two are
    /// used: the first sets the game server address and the second the resource root. For a reply
    /// "a=X|b=Y", ServerIP becomes X and the root becomes Y plus a platform folder. A network error
    /// shows a quit prompt and ends the chain.
    /// </summary>
    IEnumerator ReadConfig(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        
        if (www.error != null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("WRONG"), Language.Get("NETWORK_ERROR"), eMessageButtonType.eConfirmButton);
                MessageWindow.Instance.OnConfirmEvent = GameMain.Instance.OnMessageQuitEvent;
            }
            www.Dispose();
            www = null;
            yield break;
        }

        string str = www.text;

        string[] contextArray = str.Split('|');

        // Split('=')[1] keeps only the text between the first and second '=', so a value that
        // itself contains '=' is cut short, and a pair with no '=' throws.
        GameGlobal.ServerIP = contextArray[0].Split('=')[1];

        GameGlobal.WebAssetsBundleRootURL = contextArray[1].Split('=')[1]; //Server+Platform

        GameMain.Instance.dragOffset = 0.15f;

        // isCheck comes from LoadCheckInfo; the folder chosen here becomes the base for
        // Version.obj and every downloaded file.
        if (isCheck)
        {
            GameGlobal.WebAssetsBundleRootURL += "/AndroidCheck/";
        }
        else
        {
            GameGlobal.WebAssetsBundleRootURL += "/Android/";
        }

        Debug.Log("GameGlobal.WebAssetsBundleRootURL" + GameGlobal.WebAssetsBundleRootURL);
        www.Dispose();
        www = null;
        Array.Clear(contextArray, 0, contextArray.Length);
        contextArray = null;
        str = null;

        //取出已经保存语言类型,如果获取不到说明第一次登陆
        if(!PlayerPrefs.HasKey(GameGlobal.LanguagKey))
        {
            //默认语言类型为 系统语言类型
            GameGlobal.lc = Language.LanguageNameToCode(Application.systemLanguage);
            //保存起来
            PlayerPrefs.SetString(GameGlobal.LanguagKey, GameGlobal.lc.ToString());
            PlayerPrefs.Save();

            languagPath = string.Format("{0}Languag/{1}/IConManager.unity3d", GameGlobal.WebAssetsBundleRootURL,GameGlobal.lc.ToString());
            
        }
        else//已经登陆过
        {
            //根据路径获取图片
            languagPath = string.Format("{0}Languag/{1}/IConManager.unity3d", GameGlobal.WebAssetsBundleRootURL, PlayerPrefs.GetString(GameGlobal.LanguagKey));   
        }

        // Sets GameGlobal.lc for both cases; Enum.Parse throws if the saved string is not a
        // LanguageCode name.
        if (!PlayerPrefs.HasKey(GameGlobal.LanguagKey))
        {
            //默认语言类型为 系统语言类型
            GameGlobal.lc = Language.LanguageNameToCode(Application.systemLanguage);
            //保存起来
            PlayerPrefs.SetString(GameGlobal.LanguagKey, GameGlobal.lc.ToString());
            PlayerPrefs.Save();
        }
        else
        {
            GameGlobal.lc = (LanguageCode) Enum.Parse(typeof (LanguageCode), PlayerPrefs.GetString(GameGlobal.LanguagKey));
        }

        Debug.Log(languagPath);

        // Continues into the version check only once the server address and resource root are
        // known.
        StartCoroutine(checkVersion());
    }

    /// <summary>
    /// Loads the language icon bundle and always advances downloadCurrentIndex exactly once per
    /// finished attempt, so ReadResource's extra count can reach its total. On error it retries
    /// once with the ZH bundle at the resource root; if the failing path already was that fallback,
    /// it counts the step as done and stops.
    /// </summary>
    IEnumerator LoadLanguag()
    {
        Debug.Log(languagPath);

        WWW www = new WWW(languagPath);

        yield return www;

        //如果加载语言图片失败则默认加载中文图
        if (www.error != null)
        {
            www.Dispose();
            www = null;

            // The fallback name is "IConManager" plus the ZH code name plus ".unity3d" at the
            // resource root; comparing with it is what stops an endless retry loop.
            string fallbackPath = string.Format("{0}IConManager{1}.unity3d", GameGlobal.WebAssetsBundleRootURL, LanguageCode.ZH);
            if (languagPath == fallbackPath)
            {
                downloadCurrentIndex++;
                yield break;
            }
            languagPath = fallbackPath;

            // The restart launches a new LoadLanguag with the fallback path; this instance then
            // ends, so the counter is advanced only by the new one.
            StopCoroutine(LoadLanguag());
            StartCoroutine(LoadLanguag());

            yield break;
        }

        // The second argument is used only in the exception text if the bundle reports an error.
        LoadIConData(www, "HeadIConAtlas.unity3d");

        www.Dispose();
        www = null;
        downloadCurrentIndex++;
    }

    /// <summary>
    /// Builds the displayed version string from the manifest. For m_uiVerson 10203 it yields "1.2"
    /// (10203/10000 = 1, 10203%10000/100 = 2), then appends m_uiLastVerson, the channel id and the
    /// inner copy number, each separated by '.'. The last two digits of m_uiVerson are not shown.
    /// </summary>
    string SetStrVersion(CResouceInfo info)
    {
        return (info.m_uiVerson / 10000).ToString() + "." + (info.m_uiVerson % 10000 / 100).ToString() + "." + info.m_uiLastVerson.ToString() + "." + config.m_iId+"."+config.m_iInnerCopy;
    }

    /// <summary>
    /// Decides how resources are brought up to date. It reads the server manifest, stops with a
    /// client download prompt if its major version exceeds GameGlobal.Version, then compares its
    /// resource version with the manifest at GameGlobal.PathURL or, if that is missing, the one at
    /// GameGlobal.ReadPlatformPath. The outcome is either ReadResource straight away or a
    /// comparison routine followed by StartUpdate.
    /// </summary>
    IEnumerator checkVersion()
    {

        LoadingInfoTitle.text = Language.Get("GET_NEW_VERSION");

        // Version.obj at the resource root is the server manifest: versions, per-file MD5 and
        // sizes, and the data key used by GetDataStr.
        string url = GameGlobal.WebAssetsBundleRootURL + "Version.obj";
        url = GameGlobal.UrlWithRandomSeed(url);
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            LoadingSliderBar.value = 1;
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("WRONG"), Language.Get("NETWORK_ERROR"), eMessageButtonType.eConfirmButton);
                MessageWindow.Instance.OnConfirmEvent = GameMain.Instance.OnMessageQuitEvent;
            }

            www.Dispose();
            www = null;
            StopCoroutine("checkVersion");
            Debug.LogError(Language.Get("NETWORK_ERROR"));
            yield break;
        }

        m_ResouceInfo = new CResouceInfo(www.bytes);

        yield return www;
        www.Dispose();
        www = null;
        //最新版本大于服务器版本 请更新客户端
        if (m_ResouceInfo.m_uiVerson > GameGlobal.Version)
        {
            verState = eVersionState.eVS_Overdue;
            LoadingInfoTitle.text = Language.Get("VERSION_OVERDUE");
            LoadingSliderBar.value = 1;
            //提示客户端需要下载新地址
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("WRONG"), Language.Get("VERSION_OVERDUE"), eMessageButtonType.eConfirmButton);
                MessageWindow.Instance.OnConfirmEvent = OnDownloadApk;
            }

            StopCoroutine("checkVersion");
            yield break;
        }
        

        // Manifest from a previous update; if it cannot be read, the routine falls back to the one
        // at ReadPlatformPath.
        WWW reswww = new WWW(GameGlobal.PathURL + "Version.obj");
        yield return reswww;
        if (reswww.error != null)
        {

            WWW inneww = new WWW(GameGlobal.ReadPlatformPath + "Version.obj");
            yield return inneww;

            // StartCoroutine runs a coroutine up to its first yield at once, and the comparison
            // routines yield only at their end, so needUpdateResourceList and the size total are
            // complete before the next line runs.
            StartCoroutine(FirstComparisonVersion());
            //获取到本地资源
            if (inneww.error == null)
            {

                TempInfo = new CResouceInfo(inneww.bytes);

                // Only m_uiLastVerson is compared. When the server is newer than the packaged
                // manifest, the list is rebuilt in download-all mode against TempInfo, so every
                // file whose MD5 differs from the packaged one is queued even if a copy exists in
                // the write path.
                if (m_ResouceInfo.m_uiLastVerson > TempInfo.m_uiLastVerson)
                {
                    isDownloadsAllFile = true;

                    StartCoroutine(FirstComparisonVersion());

                    StartCoroutine(StartUpdate(TempInfo));
                }
                else
                    StartCoroutine(ReadResource());


            }
            else
                StartCoroutine(StartUpdate(m_ResouceInfo));

            //释放资源
            inneww.Dispose();
            inneww = null;
        }
        else
        {

            LocalInfo = new CResouceInfo(reswww.bytes);
            yield return reswww;
            //释放资源
            reswww.Dispose();
            reswww = null;

            //本地资源版本比服务器新 使用本地资源
            if (m_ResouceInfo.m_uiLastVerson <= LocalInfo.m_uiLastVerson)
            {
                if (File.Exists(GameGlobal.WritePlatformPath + "Version.obj"))
                {
                    File.Delete(GameGlobal.WritePlatformPath + "Version.obj");
                }

                m_ResouceInfo = null;
                m_ResouceInfo = LocalInfo;
                //开始加载资源
                StartCoroutine(ReadResource());
            }
            else if (m_ResouceInfo.m_uiLastVerson > LocalInfo.m_uiLastVerson)// 获取到新的资源版本可更新
            {

                WWW inneww = new WWW(GameGlobal.ReadPlatformPath + "Version.obj");
                yield return inneww;

                StartCoroutine(ComparisonVersion());
                //如果获取到本次资源的情况下
                if (inneww.error == null)
                {

                    TempInfo = new CResouceInfo(inneww.bytes);

                    // Same rule as the first-run branch: a server resource version newer than the
                    // packaged one switches to download-all mode against TempInfo before
                    // StartUpdate.
                    if (m_ResouceInfo.m_uiLastVerson > TempInfo.m_uiLastVerson)
                    {
                        isDownloadsAllFile = true;

                        StartCoroutine(ComparisonVersion());

                        StartCoroutine(StartUpdate(TempInfo));
                    }
                    else
                        StartCoroutine(ReadResource());

                }
                else
                    StartCoroutine(StartUpdate(LocalInfo));

                //释放资源
                inneww.Dispose();
                inneww = null;
            }
            else
            {
                StartCoroutine(ReadResource());
            }
        }
    }

    /// <summary>
    /// Builds the download list when no earlier update manifest exists. Every server file name goes
    /// into GameGlobal.AllUpdateResourceList; names that fail IsResourceNameInWritePath are left
    /// out of the download list. In download-all mode a file is queued unless the packaged manifest
    /// has the same MD5; otherwise a file is queued only when it is missing from the write path.
    /// </summary>
    IEnumerator FirstComparisonVersion()
    {
      
        verState = eVersionState.eVS_Detection;
        //计算需要下载的文件
        needUpdateResourceList = new List<string>();
        // Replaced rather than cleared, so any earlier reference to the old set keeps the old
        // contents.
        GameGlobal.AllUpdateResourceList = new HashSet<string>();

        //统计需要更新的资源大小
        uiTotalResourceSize = 0;

        foreach (var i in m_ResouceInfo.ResourceDic)
        {
           GameGlobal.AllUpdateResourceList.Add(i.Key);

            if (!IsResourceNameInWritePath(i.Key))
                continue;

            // Download-all mode reads TempInfo, so it must be set before this runs; checkVersion
            // assigns it just before setting the flag.
            if (isDownloadsAllFile)
            {
                CDataInfo temp = new CDataInfo();
                //v+1包是否已经下载过
                if (TempInfo.ResourceDic.TryGetValue(i.Key, out temp))
                {
                    if (temp.strMD5 == i.Value.strMD5)
                        continue;
                }
               
                //存在本地文件
                if (File.Exists(GameGlobal.WritePlatformPath + i.Key))
                {
                    //删除本地文件
                    File.Delete(GameGlobal.WritePlatformPath + i.Key);
                }
                //添加列表
                needUpdateResourceList.Add(i.Key);
                uiTotalResourceSize += i.Value.uiByte;
            }
            else
            {
                bool IsExit = File.Exists(GameGlobal.WritePlatformPath + i.Key);
                if (!IsExit)
                {
                    needUpdateResourceList.Add(i.Key);
                    // Sizes come from the manifest, not the disk; uint addition wraps past 4 GiB.
                    uiTotalResourceSize += i.Value.uiByte;
                }
            }
        }

        // checkResouceInfo rewrites this Version.obj only after every queued file is saved, so
        // deleting it here means an interrupted download-all run leaves no stale local version
        // record.
        if (File.Exists(GameGlobal.WritePlatformPath + "Version.obj") && isDownloadsAllFile)
        {
            File.Delete(GameGlobal.WritePlatformPath + "Version.obj");
        }

        yield return null;
    }

    /// <summary>
    /// Same as FirstComparisonVersion but diffs against the previous update's manifest first: files
    /// whose MD5 matches LocalInfo are skipped completely and are not added to
    /// AllUpdateResourceList, so that set holds only new or changed names.
    /// </summary>
    IEnumerator ComparisonVersion()
    {
        verState = eVersionState.eVS_Detection;
        needUpdateResourceList = new List<string>();

        GameGlobal.AllUpdateResourceList = new HashSet<string>();

        //统计需要更新的资源大小
        uiTotalResourceSize = 0;

        foreach (var i in m_ResouceInfo.ResourceDic)
        {
            //本地有这个文件
            CDataInfo LocalData = new CDataInfo();
            // LocalInfo is set in checkVersion before this routine is started; a name absent from
            // it counts as new.
            if (LocalInfo.ResourceDic.TryGetValue(i.Key, out LocalData))
            {

                //v版本是否与更新版本相同
                if (LocalData.strMD5 == i.Value.strMD5)
                    continue;
                else
                    GameGlobal.AllUpdateResourceList.Add(i.Key);
            }
            else
                GameGlobal.AllUpdateResourceList.Add(i.Key);

            if (!IsResourceNameInWritePath(i.Key))
                continue;

            // In download-all mode a file matching the packaged MD5 is skipped, since the packaged
            // copy already holds that content.
            if (isDownloadsAllFile)
            {
                CDataInfo temp = new CDataInfo();
                //v+1最新包是否已经下载过
                if (TempInfo.ResourceDic.TryGetValue(i.Key, out temp))
                {

                    if (temp.strMD5 == i.Value.strMD5)
                        continue;
                }
               
                //存在本地文件
                if (File.Exists(GameGlobal.WritePlatformPath + i.Key))
                {
                    //删除本地文件
                    File.Delete(GameGlobal.WritePlatformPath + i.Key);
                }
                //添加列表
                needUpdateResourceList.Add(i.Key);
                uiTotalResourceSize += i.Value.uiByte;
            }
            else
            {
                bool IsExit = File.Exists(GameGlobal.WritePlatformPath + i.Key);
                if (!IsExit)
                {
                    needUpdateResourceList.Add(i.Key);
                    uiTotalResourceSize += i.Value.uiByte;
                }
            }
        }

        // Same reason as in FirstComparisonVersion: the write-path manifest is regenerated only
        // after a full download.
        if (File.Exists(GameGlobal.WritePlatformPath + "Version.obj")  && isDownloadsAllFile)
        {
            File.Delete(GameGlobal.WritePlatformPath + "Version.obj");
        }
             
        yield return null;
    }


    /// <summary>
    /// Shows the version of the manifest being updated from, then starts downloading. Below 1 MiB
    /// (1048576 bytes) it starts without asking; at or above that it asks, with Cancel quitting and
    /// OK starting the download.
    /// </summary>
    IEnumerator StartUpdate(CResouceInfo lcinfo)
    {


        // Setting this lets Update show byte progress once verState turns to eVS_Configuration.
        bLoadingDownloadSizeFinish = true;
        GameMain.Instance.strVersion = SetStrVersion(lcinfo);
        versionNo.text = Language.Get("VERSION_NAME") + ":" + GameMain.Instance.strVersion;

        //提示信息
        if (uiTotalResourceSize < 1024 * 1024)
            OnClickCheckResouceInfo();
        else
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("TIPS"), string.Format(Language.Get("VERSION_OVERDUE_DOWNLOAD"), getResouceSize()),
                    eMessageButtonType.eOKCancelButton);
                MessageWindow.Instance.OnCancelEvent = GameMain.Instance.OnMessageQuitEvent;
                MessageWindow.Instance.OnOkEvent = OnClickCheckResouceInfo;
            }
        }            

        yield return null;
    }

    /// <summary>
    /// Formats uiTotalResourceSize with 1024-based units: 1023 gives "1023Bytes", 2048 gives "2KB"
    /// (truncated), 1572864 gives "1.50MB" (1572864/1024/1024), and values from 1 GiB up use two
    /// decimal places of GB.
    /// </summary>
    string getResouceSize()
    {
        if (uiTotalResourceSize < 1024)
            return uiTotalResourceSize.ToString() + "Bytes";
        else if (uiTotalResourceSize < 1024 * 1024)
        {
            uint KB = (uint)((float)uiTotalResourceSize / 1024);
            return KB.ToString() + "KB";
        }
        else if (uiTotalResourceSize < 1024 * 1024 * 1024)
        {
            float MB = (float)uiTotalResourceSize / 1024 / 1024;
            return MB.ToString("0.00") + "MB";
        }
        else
        { 
            float GB =(float) uiTotalResourceSize / 1024 / 1024/1024;
            return GB.ToString("0.00") + "GB";
        }
    }

    /// <summary>
    /// Hides any open message, switches Update into download progress mode and starts the download
    /// loop.
    /// </summary>
    private void OnClickCheckResouceInfo()
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

        if (MessageWindow.Instance != null && MessageWindow.Instance.gameObject.activeSelf)
        {
            MessageWindow.Instance.gameObject.SetActive(false);
        }
        verState = eVersionState.eVS_Configuration;

        StartCoroutine(checkResouceInfo());
    }

    /// <summary>
    /// Downloads each queued name from the resource root to the write path, starting at
    /// resourceLoadindex. On a network error it remembers the index and offers a retry through
    /// RestLoadResource. Only after every file succeeds does it write the server manifest as the
    /// local Version.obj and start ReadResource.
    /// </summary>
    IEnumerator checkResouceInfo()
    {
        for (int i = resourceLoadindex; i < needUpdateResourceList.Count; i++)
        {
            // The name is checked again before it is used to build a file path, so a name that
            // resolves outside the write folder stops the loop with an error and nothing is
            // written for it.
            if (!IsResourceNameInWritePath(needUpdateResourceList[i]))
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.Show(Language.Get("WRONG"), string.Format(Language.Get("DONOWLOAD_RESOURCE_ERROR"), needUpdateResourceList[i]), eMessageButtonType.eNone);
                }
                yield break;
            }

            string dwurl = GameGlobal.WebAssetsBundleRootURL + needUpdateResourceList[i];
            dwurl = GameGlobal.UrlWithRandomSeed(dwurl);
            www = new WWW(dwurl);
            yield return www;

            if (www.error == null)
            {
                //存储资源
                File.WriteAllBytes(GameGlobal.WritePlatformPath + needUpdateResourceList[i], www.bytes);

                //获取对应更新当前加载资源大小
                CDataInfo DataInfo = new CDataInfo();
                // Every queued name came from this dictionary, so the lookup is expected to
                // succeed; a miss stops the loop with a message that has no buttons.
                if (!m_ResouceInfo.ResourceDic.TryGetValue(needUpdateResourceList[i], out DataInfo))
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.Show(Language.Get("WRONG"), string.Format(Language.Get("DONOWLOAD_RESOURCE_ERROR"),needUpdateResourceList[i]),eMessageButtonType.eNone);
                    }

                    www.Dispose();
                    www = null;
                    yield break;
                }

                curResourceSize += DataInfo.uiByte;

            }
            else
            {
                Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    // The index is kept only when a message window exists to offer the retry.
                    resourceLoadindex = i;
                    MessageWindow.Instance.Show(Language.Get("20356"), Language.Get("NETWORK_ERROR"), eMessageButtonType.eConfirmButton);
                    MessageWindow.Instance.OnConfirmEvent =RestLoadResource;
                }
                www.Dispose();
                www = null;
                yield break;
            }

            www.Dispose();
            www = null;
        }

        //资源加载完后保存本地版本info
        File.WriteAllBytes(GameGlobal.WritePlatformPath + "Version.obj", m_ResouceInfo.ToBytes());

        //开始加载资源   
        StartCoroutine(ReadResource());
    }

   /// <summary>
   /// Accepts a manifest file name only if, joined to GameGlobal.WritePlatformPath, it resolves
   /// strictly inside that folder. Empty or rooted names and any ".." segment (split on both slash
   /// kinds) are rejected before resolving. For example "data/a.txt" passes and "a/../b.txt" fails.
   /// The name is appended to the base without a separator, so the base is expected to end with
   /// one.
   /// </summary>
   private static bool IsResourceNameInWritePath(string name)
   {
       if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name))
           return false;
       foreach (string part in name.Split('/', '\\'))
       {
           if (part == "..")
               return false;
       }
       string basePath = GameGlobal.WritePlatformPath;
       string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
       string full = Path.GetFullPath(basePath + name);
       // Requiring the full path to be longer than the root rules out a name that resolves to the
       // folder itself; the ordinal prefix test keeps the result under the root.
       return full.Length > root.Length && full.StartsWith(root, StringComparison.Ordinal);
   }

   /// <summary>
   /// Retry handler for a failed download: hides the message and restarts the loop, which resumes
   /// at resourceLoadindex.
   /// </summary>
   private void RestLoadResource()
   {
       Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
       if (MessageWindow.Instance != null)
       {
           MessageWindow.Instance.Hide();
       }
       StartCoroutine(checkResouceInfo());
   }

    /// <summary>
    /// Loads all data into memory. The progress total is the manifest's TxtCount plus one for the
    /// language icon bundle, which loads in parallel through LoadLanguag. Each .txt/.xml entry of
    /// the manifest is read through GameGlobal.GetFullPath and decoded in LoadConfigData. When the
    /// loop ends the notice request starts; a read failure stops the loop and offers the client
    /// download.
    /// </summary>
    IEnumerator ReadResource()
    {
        GameMain.Instance.strVersion = SetStrVersion(m_ResouceInfo);
        versionNo.text = Language.Get("VERSION_NAME") + ":" + GameMain.Instance.strVersion;

        verState = eVersionState.eVS_LoadInfo;
        downloadCurrentIndex = 0;
        // TxtCount is taken from the manifest rather than counted here, so the bar reaches its
        // total only when it equals the number of .txt/.xml entries.
        downloadTotalCount = m_ResouceInfo.TxtCount;

        //加载最新语言国图文资源
        downloadTotalCount++;
        languagPath = GameGlobal.GetFullPath(string.Format("IConManager{0}.unity3d",GameGlobal.lc.ToString()), true);
        StartCoroutine(LoadLanguag());
        TextAsset ta = Resources.Load("Languages/LocalLanguag") as TextAsset;
        // The local language table is tab-separated; column 0 is read but unused, column 1 is the
        // key and column 2 the value.
        CSVReader reader = new CSVReader(ta.text, '\t', 0);
        while (reader.Next)
        {
            //读取每一行的数据
            string fileName = reader[0].m_String;
            string zh = reader[1].m_String;
            string en = reader[2].m_String;
            // On duplicate keys the first row wins, and keys already present from an earlier run
            // are kept.
            if (!Single<GameConfig>.Instance.LocalLanguag.ContainsKey(zh))
            {
                Single<GameConfig>.Instance.LocalLanguag.Add(zh, en);
            }
        }

        //加载数据资源
        foreach (var i in m_ResouceInfo.ResourceDic)
        {
            // Contains rather than an extension test, so any name with ".txt" or ".xml" anywhere
            // in it is loaded.
            if (i.Key.Contains(".txt") || i.Key.Contains(".xml"))
            {
                string pathUrl = GameGlobal.GetFullPath(i.Key, true);
                WWW loadwww = new WWW(pathUrl);
                yield return loadwww;


                if (loadwww.error != null)
                {

                    Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

                    if (MessageWindow.Instance != null)
                    {
                        MessageWindow.Instance.Show(Language.Get("WRONG"), string.Format(Language.Get("NOTFINDRESOURCE"), i.Key), eMessageButtonType.eConfirmButton);
                        MessageWindow.Instance.OnConfirmEvent = OnDownloadApk;
                    }

                    loadwww.Dispose();
                    loadwww = null;

                    StopCoroutine(ReadResource());
                    yield break;
                }

                // Decoding and dispatch run synchronously inside the coroutine, so a slow parser
                // holds this frame.
                LoadConfigData(i.Key, loadwww.bytes);
                downloadCurrentIndex++;
                loadwww.Dispose();
                loadwww = null;

            }
        }

        // Runs once all data files are loaded; LoadLanguag may still be running, which is why
        // Update tracks the counters separately.
        StartCoroutine(NoticePost());
    }

    /// <summary>
    /// Decodes the bytes with the manifest's data key, then hands the text to the loader for that
    /// exact file name. The key must match exactly, so a name with a folder prefix matches nothing.
    /// Names not listed are decoded and dropped; Hint.txt, PetLevel.txt and PetEquip.txt also have
    /// empty branches.
    /// </summary>
    void LoadConfigData(string fileName, byte[] bytes)
    {
        // Decoding happens for every file, including those with no handler, and it changes the
        // byte array in place.
        string data_str = GetDataStr(bytes, m_ResouceInfo.m_ucDataSz);
        if (fileName == "AI.xml")
        {
            Single<CBehaviorTreeManager>.Instance.ParseFile(data_str);
        }
        else if (fileName == "Skill.xml")
        {
            Single<CSkillManager>.Instance.LoadConfig2(data_str);
        }
        else if (fileName == "DmgSttleFml.txt")
        {
            Single<CSkillManager>.Instance.LoadFormula(data_str);
        }
        else if (fileName == "SceneCfg.xml")
        {
            Single<GameConfig>.Instance.LoadSceneDataInfo(data_str);
        }
        else if (fileName == "Monster.txt")
        {
            Single<GameConfig>.Instance.LoadMonsterInfo(data_str);
        }
        else if (fileName == "MonsterAttribute.txt")
        {
            Single<GameConfig>.Instance.LoadMonsterAttributeInfo(data_str);
        }
        else if (fileName == "Hero.txt")
        {
            Single<GameConfig>.Instance.LoadHeroInfo(data_str);
        }
        else if (fileName == "CharacterJob.xml")
        {
            Single<GameConfig>.Instance.LoadCharacterJobInfo(data_str);
        }
        else if (fileName == "NameGenerate.xml")
        {
            Single<GameConfig>.Instance.LoadNameGenerateInfo(data_str);
        }
        else if (fileName == "MapInfo.xml")
        {
            Single<GameConfig>.Instance.LoadConfigMapInfo(data_str);
        }
        else if (fileName == "GiftInfo.xml")
        {
            Single<GameConfig>.Instance.LoadConfigGiftInfo(data_str);
        }
        else if (fileName == "Item.txt")
        {
            Single<GameConfig>.Instance.LoadItemInfo(data_str);
        }
        else if (fileName == "Fashion.txt")
        {
            Single<GameConfig>.Instance.LoadFashionInfo(data_str);
        }
        else if (fileName == "Magic.txt")
        {
            Single<GameConfig>.Instance.LoadMagicArrayInfo(data_str);
        }
        else if (fileName == "FashionPlus.txt")
        {
            Single<GameConfig>.Instance.LoadFashionPlusInfo(data_str);
        }
        else if (fileName == "LoginPet.txt")
        {
            Single<GameConfig>.Instance.LoadLoginPetInfo(data_str);
        }
        else if (fileName == "Task.txt")
        {
            Single<GameConfig>.Instance.LoadTaskInfo(data_str);
        }
        else if (fileName == "ClientRand.txt")
        {
            Single<GameConfig>.Instance.LoadClientRandInfo(data_str);
        }
        else if (fileName == "ShopItem.xml")
        {
            Single<GameConfig>.Instance.LoadShopItemInfo(data_str);
        }
        else if (fileName == "Pet.txt")
        {
            Single<CPetsManager>.Instance.LoadPetInfo(data_str);
        }
        else if (fileName == "Guide.xml")
        {
            Single<GuideManager>.Instance.LoadGuideInfo(data_str);
        }
        else if (fileName == "LevelLock.xml")
        {
            Single<GameConfig>.Instance.LoadLevelLock(data_str);
        }
        else if (fileName == "BossTowerInfo.txt")
        {
            Single<GameConfig>.Instance.LoadBossTowerInfo(data_str);
        }
        else if (fileName == "Story.xml")
        {
            Single<CStoryManager>.Instance.ParseFile(data_str);
        }
        else if (fileName == "MaterialOrigin.txt")
        {
            Single<GameConfig>.Instance.LoadMaterialOrigin(data_str);
        }
        else if (fileName == "SpiritWorldInfo.txt")
        {
            Single<GameConfig>.Instance.LoadSpiritWorldInfo(data_str);
        }
        else if (fileName == "VIP.txt")
        {
            Single<GameConfig>.Instance.LoadVipInfo(data_str);
        }
        else if (fileName == "Suit.txt")
        {
            Single<GameConfig>.Instance.LoadSuitInfo(data_str);
        }
        else if (fileName == "Pay.txt")
        {
            Single<GameConfig>.Instance.LoadPayInfo(data_str);
        }
        else if (fileName == "DarkDoorInfo.xml")
        {
            Single<GameConfig>.Instance.LoadDarkPortalInfo(data_str);
        }
        else if (fileName == "FamInfo.txt")
        {
            Single<GameConfig>.Instance.LoadFamInfo(data_str);
        }
        else if (fileName == "BuyCount.xml")
        {
            Single<GameConfig>.Instance.LoadBuyCount(data_str);
        }
        else if (fileName == "Artifact.txt")
        {
            Single<GameConfig>.Instance.LoadArtifact(data_str);
        }
        else if (fileName == "ArtifactEnergy.txt")
        {
            Single<GameConfig>.Instance.LoadArtifactEnergy(data_str);
        }
        else if (fileName == "Sign.xml")
        {
            Single<GameConfig>.Instance.LoadSignInConfig(data_str);
        }
        else if (fileName == "Titleinfo.txt")
        {
            Single<GameConfig>.Instance.LoadTitleinfoConfig(data_str);
        }
        else if (fileName == "Gem.txt")
        {
            Single<GameConfig>.Instance.LoadGemInfoConfig(data_str);
        }
        else if (fileName == "Hint.txt")
        {
        }
        else if (fileName == "FallenNestInfo.xml")
        {
            Single<GameConfig>.Instance.LoadFallenNestInfoConfig(data_str);
        }
        else if (fileName == "PitfallInfo.xml")
        {
            Single<GameConfig>.Instance.LoadPitfallInfoConfig(data_str);
        }
        else if (fileName == "MagicEctypeInfo.xml")
        {
            Single<GameConfig>.Instance.LoadMagicEctypeConfig(data_str);
        }
        else if (fileName == "GuardInfo.xml")
        {
            Single<GameConfig>.Instance.LoadGoldNationConfig(data_str);
        }
        else if (fileName == "LifeWellsInfor.xml")
        {
            Single<GameConfig>.Instance.LoadCapacityInfoConfig(data_str);
        }
        else if (fileName == "ArenaReward.txt")
        {
            Single<GameConfig>.Instance.LoadArenaRewardConfig(data_str);
        }
        else if (fileName == "ShopView.xml")
        {
            Single<GameConfig>.Instance.LoadShopViewConfig(data_str);
        }
        else if (fileName == "LoadingTips.xml")
        {
            Single<GameConfig>.Instance.LoadLoadingTips(data_str);
        }
        else if (fileName == "GuideLevel.txt")
        {
            Single<GameConfig>.Instance.LoadGuideLevelConfig(data_str);
        }
        else if (fileName == "Guild.xml")
        {
            Single<GameConfig>.Instance.LoadGuildConfig(data_str);
        }
        else if (fileName == "GuildSkill.txt")
        {
            Single<GameConfig>.Instance.LoadGuildSkillConfig(data_str);
        }
        else if (fileName == "ArmageddonInfo.xml")
        {
            Single<GameConfig>.Instance.LoadLastDayBattleConfig(data_str);
        }
        else if (fileName == "MagicContainer.txt")
        {
            Single<GameConfig>.Instance.LoadMagicArraySkillInfo(data_str);
        }
        else if (fileName == "RuneGroove.txt")
        {
            Single<GameConfig>.Instance.LoadRuneGrooveConfig(data_str);
        }
        else if (fileName == "RuneAttribute.txt")
        {
            Single<GameConfig>.Instance.LoadRuneAttributeConfig(data_str);
        }
        else if (fileName == "ActivityAI.txt")
        {
            Single<GameConfig>.Instance.LoadAIConfig(data_str);
        }
        else if (fileName == "EternalFantasyInfo.txt")
        {
            Single<GameConfig>.Instance.LoadExptditionConfig(data_str);
        }
        else if (fileName == "Combo.txt")
        {
            Single<GameConfig>.Instance.LoadComboAddtion(data_str);
        }
        else if (fileName == "VIPShopItem.txt")
        {
            Single<GameConfig>.Instance.LoadVipShopInfo(data_str);
        }
        else if (fileName == "LoginGift.txt")
        {
            Single<GameConfig>.Instance.LoadTomorrowGiftInfo(data_str);
        }
        else if (fileName == "GodTree.txt")
        {
            Single<GameConfig>.Instance.LoadGordTreeConfig(data_str);
        }
        else if (fileName == "ArtifactLooting.txt")
        {
            Single<GameConfig>.Instance.LoadArtifactLootingConfig(data_str);
        }
        else if (fileName == "StarCondition.txt")
        {
            Single<GameConfig>.Instance.LoadStarCondition(data_str);
        }
        else if (fileName == "ChatChannelCountDown.txt")
        {
            Single<GameConfig>.Instance.LoadChatCDInfo(data_str);
        }
        else if (fileName == "GoldInfo.xml")
        {
            Single<GameConfig>.Instance.LoadGoldInfoConfig(data_str);
        }
        else if (fileName == "Resurrected.xml")
        {
            Single<GameConfig>.Instance.LoadResurrectedConfig(data_str);
        }
        else if (fileName == "WorldBoss.xml")
        {
            Single<GameConfig>.Instance.LoadWorldBossConfig(data_str);
        }
        else if (fileName == "WorldBossReward.xml")
        {
            Single<GameConfig>.Instance.LoadWorldBossRewardConfig(data_str);
        }
        else if (fileName == "AlchemyStudio.xml")
        {
            Single<GameConfig>.Instance.LoadMetallurgyInfo(data_str);
        }
        else if (fileName == "LordOfCityConfig.txt")
        {
            Single<GameConfig>.Instance.LoadLordOfCityConfigConfig(data_str);
        }
        else if (fileName == "Donate.txt")
        {
            Single<DonateConfig>.Instance.LoadDonateConfig(data_str);
        }
        else if (fileName == "GuildBOSSInfo.xml")
        {
            Single<GameConfig>.Instance.LoadGuildBossInfoConfig(data_str);
        }
        else if (fileName == "DiscoveryInfo.xml")
        {
            Single<GameConfig>.Instance.LoadDiscoveryInfoConfig(data_str);
        }
        else if (fileName == "Welfare.txt")
        {
            Single<WelfareConfig>.Instance.LoadWelfareConfig(data_str);
        }
        else if (fileName == "EquipRefine.txt")
        {
            Single<GameConfig>.Instance.LoadEquipRefineConfig(data_str);
        }
        else if (fileName == "EquipLevel.txt")
        {
            Single<CEquipLevelConfig>.Instance.LoadCEquipLevelConfig(data_str);
        }
        else if (fileName == "EquipSuit.txt")
        {
            Single<CEquipSuitConfig>.Instance.LoadCEquipSuitConfig(data_str);
        }
        else if (fileName == "EquipEffect.txt")
        {
            Single<GameConfig>.Instance.LoadEquipEffectConfig(data_str);
        }
        else if (fileName == "MainFuncConfig.txt")
        {
            Single<GameConfig>.Instance.LoadMainFuncConfig(data_str);
        }
        else if (fileName == "Guildpricelist.txt")
        {
            Single<CGuildPriceConfig>.Instance.LoadCGuildPriceConfig(data_str);
        }
        else if (fileName == "GuildWar.txt")
        {
            Single<CGuildWarConfig>.Instance.LoadCGuildWarConfig(data_str);
        }
        else if (fileName == "Wing.txt")
        {
            Single<GameConfig>.Instance.LoadWingConfig(data_str);
        }
        else if (fileName == "SkyCityInfo.txt")
        {
            Single<GameConfig>.Instance.LoadSkyCityConfig(data_str);
        }
        else if (fileName == "Blood.txt")
        {
            Single<CBloodConfig>.Instance.LoadCBloodConfig(data_str);
        }
        else if (fileName == "EquipUnlock.txt")
        {
            Single<CEquipUnlockConfig>.Instance.LoadCEquipUnlockConfig(data_str);
        }
        else if (fileName == "TaskConfig.txt")
        {
            Single<GameConfig>.Instance.LoadTaskConfigInfo(data_str);
        }
        else if (fileName == "ActivitiesOrder.txt")
        {
            Single<GameConfig>.Instance.LoadActivitySortConfig(data_str);
        }
        else if (fileName == "ArenaChallenge.txt")
        {
            Single<CArenaChallengeConfig>.Instance.LoadCArenaChallengeConfig(data_str);
        }
        else if (fileName == "Contract.txt")
        {
            Single<GameConfig>.Instance.LoadContractConfig(data_str);
        }
        else if (fileName == "ContractAttribute.txt")
        {
            Single<GameConfig>.Instance.LoadContractAttributeConfig(data_str);
        }
        else if (fileName == "EquipRandAttribute.xml")
        {
            Single<GameConfig>.Instance.LoadEquipRandAttribute(data_str);
        }
        else if (fileName == "NewGuide.xml")
        {
            Single<NoviceGuide>.Instance.ParseFile(data_str);
        }
        else if (fileName == "Mail.txt")
        {
            Single<GameConfig>.Instance.LoadMailConfig(data_str);
        }
        else if (fileName == "PlotTask.txt")
        {
            Single<PlotTaskUtility>.Instance.LoadPlotTaskConfig(data_str);
        }
        else if (fileName == "PlotMap.txt")
        {
            Single<PlotTaskUtility>.Instance.LoadPlotChapterConfig(data_str);
        }
        else if (fileName == "ForeNotice.txt")
        {
			Single<GameConfig>.Instance.LoadForeNoticeInfo(data_str);
        }
		else if( fileName == "PetLevel.txt")
		{
		}
		else if( fileName == "PetEquip.txt")
        {
        }
		else if( fileName == "GradeBoss.txt")
        {
            Single<CGradeBossConfig>.Instance.LoadCGradeBossConfig(data_str);
        }
		else if( fileName == "Force.txt")
        {
            Single<CForceConfig>.Instance.LoadCForceConfig(data_str);
        }
        else if (fileName == "ArtifactForge.txt")
        {
            Single<GameConfig>.Instance.LoadArtifactForge(data_str);
        }
        else if (fileName == "AbattoirReward.txt")
        {
            Single<GameConfig>.Instance.LoadAbattoirRewardConfig(data_str);
        }
        else if (fileName == "AbattoirInfo.txt")
        {
            Single<GameConfig>.Instance.LoadAbattoirInfoConfig(data_str);
        }
        else if (fileName == "EquipBreak.txt")
        {
           Single<CEquipBreakConfig>.Instance.LoadCEquipBreakConfig(data_str);
        }
		else if( fileName == "PetInfo.txt")
        {
            Single<CPetInfoConfig>.Instance.LoadCPetInfoConfig(data_str);
        }
        else if (fileName == "PetAttribute.txt")
        {
            Single<CPetAttributeConfig>.Instance.LoadCPetAttributeConfig(data_str);
        }
        else if (fileName == "PetSkill.txt")
        {
            Single<CPetSkillConfig>.Instance.LoadCPetSkillConfig(data_str);
        }
        else if (fileName == "GuideData.txt")
        {
            Single<CGuideDataConfig>.Instance.LoadCGuideDataConfig(data_str);
        }
    }

    /// <summary>
    /// Reverses a running-key XOR in place: each byte is XORed with the key, then the key is XORed
    /// with the byte's value before decoding. With key 0x5A and first byte 0x10, the output is 0x4A
    /// and the next key is 0x4A. A key of 0 leaves the data unchanged. The result is read as UTF-8
    /// and trimmed.
    /// </summary>
    string GetDataStr(byte[] datas, byte code)
    {
        if (code != 0)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                byte tmp = datas[i];
                datas[i] ^= code;
                code ^= tmp;
            }

        }
        return Encoding.UTF8.GetString(datas).Trim();
    }

    //游戏公告
    IEnumerator NoticePost()
    {
        //初始化域名
        CConfig m_pCurConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
        string urlHead = m_pCurConfig.m_strUrlHead.Replace("{0}", string.Empty);
        if (m_pCurConfig.m_strDesc.Contains("dny"))
        {
            GameGlobal.WeblocationUrl = GameGlobal.weblocationUrlDny;
        }
        string url = string.Empty + GameGlobal.WeblocationUrl + "/notice.aspx";
        Debug.Log(url);
        string str_params = string.Empty;
        CConfig config = Single<FenleVexConfig>.Instance.GetCurConfig();
        // The form body carries the channel id, the device identifier and the area code, sent as
        // UTF-8 with the form-urlencoded content type.
        str_params = "channelid=" + config.m_iId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier + "&fgame=" + config.m_strUrlArea;
        byte[] post_data = System.Text.Encoding.UTF8.GetBytes(str_params);
        System.Collections.Hashtable headers = new System.Collections.Hashtable();
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        WWW www_instance = new WWW(url, post_data, headers);
        yield return www_instance;

        //验证是否成功
        if (www_instance.error != null)
        {
            LogMgr.Log(www_instance.error, LogType.Log);
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("READ_NOTICE_ERROR"), Language.Get("NETWORK_ERROR"), eMessageButtonType.eConfirmButton);
                MessageWindow.Instance.OnConfirmEvent = RestReadNotice;
            }
        }
        else
        {
            // Success swaps the loading bar for the notice panels and shows the OK button that
            // leads to login.
            noticeRoot.gameObject.SetActive(true);
            noticeLeftRoot.gameObject.SetActive(true);
            LoadingSliderBar.gameObject.SetActive(false);
            initNotice(www_instance.text);
            btnOK.SetActive(true);
        }
    }

    /// <summary>
    /// Raises the message panel's depth before hiding it and then posts the notice request again.
    /// </summary>
    private void RestReadNotice()
    {
        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;

        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.gameObject.GetComponent<UIPanel>().depth = 999999;
            MessageWindow.Instance.Hide();
        }

        StartCoroutine(NoticePost());
    }

    /// <summary>
    /// Parses the notice reply: entries are separated by '&amp;' and each entry is "title|body".
    /// For "A|x&amp;B|y" it builds two list items with indexes 0 and 1, selects the first and shows
    /// its body. A reply with no '|' at all builds nothing and leaves noticeDic as it was.
    /// </summary>
    void initNotice(string p)
    {
        if (p == string.Empty || string.IsNullOrEmpty(p) || !p.Contains("|"))
        { }
        else
        {
            string[] contextArray = p.Split('&');
            noticeDic = new Dictionary<byte, SNoticeItem>();
            for (int i = 0; i < contextArray.Length; i++)
            {
                SNoticeItem item = new SNoticeItem();
                // An entry without '|' throws on str[1] once the reply as a whole contains one.
                string[] str = contextArray[i].Split('|');
                // The byte index wraps after 256 entries, and the wrapped key makes Dictionary.Add
                // throw.
                item.index = (byte)i;
                item.name = str[0];
                item.desc = str[1];
                noticeDic.Add(item.index, item);
                GameObject prefab = Instantiate(NoticeSelectPre) as GameObject;
                prefab.gameObject.transform.parent = noticeGrid.transform;
                prefab.gameObject.transform.localPosition = Vector3.zero;
                prefab.gameObject.transform.localScale = Vector3.one;
                prefab.GetComponent<NoticeSelect>().InitNotice(item.index, item.name);
                if (i == 0)
                {
                    SetSelectEff(prefab.transform);
                    GetNoticeStr(item.index);
                }
            }
            // Asks the grid to lay out the new children at its next update.
            noticeGrid.repositionNow = true;
            return;
        }
    }

    public void PlayTitleAnimation()
    {
        Single<AnimatorManager>.Instance.AnimatorPlay(m_TopTitle);
    }

    /// <summary>
    /// Resets the scroll view to the top, shows the body of the chosen notice and sizes a
    /// BoxCollider to the label so it can receive input. Unknown indexes are only logged.
    /// </summary>
    public void GetNoticeStr(byte index)
    {
        SpringPanel sp = scrollView.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.target = Vector3.zero;
            sp.enabled = true;
        }
        if (noticeDic.ContainsKey(index))
        {
            this.lblNotice.text = noticeDic[index].desc;
            BoxCollider bc = this.lblNotice.gameObject.AddComponent<BoxCollider>();
            // NGUI labels grow right and down from the top-left pivot, so the center is half the
            // width right and half the height down.
            bc.center = new Vector3(lblNotice.width * 0.5f, -lblNotice.height * 0.5f, 0f);
            bc.size = new Vector3(lblNotice.width, lblNotice.height, 0f);
            noticeGrid.repositionNow = true;
            return;
        }
        else
        {
            Debug.LogError("no find index:" + index);
        }
    }

    /// <summary>
    /// Refreshes the loading title, bar and percentage every frame from verState and the counters
    /// the coroutines update.
    /// </summary>
    void Update()
    {
        if (verState == eVersionState.eVS_Config)
        {
            LoadingInfoTitle.text = Language.Get("FIRST_RESOURCE_LOAD") + "(" + downloadCurrentIndex + "/" + downloadTotalCount + ")";
            // No zero check here; with a zero total the division gives NaN or infinity.
            LoadingSliderBar.value = (float)downloadCurrentIndex / (float)downloadTotalCount;
            LoadingInfoLbl.text = string.Format(Language.Get("UNDERWAY"), LoadingSliderBar.value.ToString("0.00%"));
        }
        else if (verState == eVersionState.eVS_Detection)
        {
            // The size text appears only once the comparison has produced a non-zero total.
            if (uiTotalResourceSize != 0)
            {
                LoadingInfoTitle.text = Language.Get("CHECK_NEW_VERSION") + getResouceSize();
                LoadingSliderBar.value =1 ;
                LoadingInfoLbl.text ="";
            }
        }
        else if (verState == eVersionState.eVS_LoadInfo)
        {
            if (downloadTotalCount != 0)
            {
                LoadingInfoTitle.text = Language.Get("UNZIP_CONFIG") + "(" + downloadCurrentIndex + "/" + downloadTotalCount + ")";
                LoadingSliderBar.value = (float)downloadCurrentIndex / (float)downloadTotalCount;
                LoadingInfoLbl.text = string.Format(Language.Get("UNDERWAY"),LoadingSliderBar.value.ToString("0.00%"));
            }
        }
        else if (verState == eVersionState.eVS_Configuration)
        {
            // Builds the total and downloaded sizes with the same unit rules as getResouceSize,
            // e.g. 524288 bytes done of 3145728 shows "512KB/3.00MB" at 16.67%.
            string strResouceSize = string.Empty;
            string strCurResouceSize = string.Empty;
            if (uiTotalResourceSize < 1024)
            {
                strResouceSize = uiTotalResourceSize.ToString() + "Bytes";
            }
            else if (uiTotalResourceSize < 1024 * 1024)
            {
                uint KB = (uint)((float)uiTotalResourceSize / 1024);
                strResouceSize = KB.ToString() + "KB";
            }
            else if (uiTotalResourceSize < 1024 * 1024 * 1024)
            {
                float MB = (float)uiTotalResourceSize / 1024 / 1024;
                strResouceSize = MB.ToString("0.00") + "MB";
            }
            else
            {
                float GB = (float)uiTotalResourceSize / 1024 / 1024 / 1024;
                strResouceSize = GB.ToString("0.00") + "GB";
            }

            if (curResourceSize < 1024)
            {
                strCurResouceSize = curResourceSize.ToString() + "Bytes";
            }
            else if (curResourceSize < 1024 * 1024)
            {
                uint KB = (uint)((float)curResourceSize / 1024);
                strCurResouceSize = KB.ToString() + "KB";
            }
            else if (curResourceSize < 1024 * 1024 * 1024)
            {
                float MB = (float)curResourceSize / 1024 / 1024;
                strCurResouceSize = MB.ToString("0.00") + "MB";
            }
            else
            {
                float GB = (float)curResourceSize / 1024 / 1024 / 1024;
                strCurResouceSize = GB.ToString("0.00") + "GB";
            }

            if (bLoadingDownloadSizeFinish)
            {
                // With nothing to download the bar shows full and the title is left unchanged.
                if (uiTotalResourceSize == 0)
                    LoadingSliderBar.value = 1;
                else
                {
                    LoadingInfoTitle.text = Language.Get("DONOWLOAD_RESOURCE_PACKAGE") +"(" + strCurResouceSize + "/" + strResouceSize + ")";
                    LoadingSliderBar.value = (float)curResourceSize / (float)uiTotalResourceSize;
                    LoadingInfoLbl.text = string.Format(Language.Get("UNDERWAY"), LoadingSliderBar.value.ToString("0.00%"));
                }
            }
            else
            {
                LoadingInfoTitle.text = Language.Get("GET_NEW_VERSION") ;
                LoadingInfoLbl.text = string.Empty;
            }


        }
        else
        {
            // Reached while verState is eVS_Max or eVS_Overdue; when the counters meet it shows
            // the finished title, otherwise the load counters.
            if ((downloadCurrentIndex == downloadTotalCount) && downloadTotalCount != 0)
            {
                if (www != null)
                {
                    // The bar is set to the request progress and then overwritten by the counter
                    // ratio in the same frame.
                    LoadingSliderBar.value = www.progress;
                }
                LoadingInfoTitle.text = Language.Get("RESOURCE_LOAD_FINISH");
                LoadingSliderBar.value = downloadTotalCount == 0 ? 1 : (float)downloadCurrentIndex / (float)downloadTotalCount;
                LoadingInfoLbl.text =string.Format("     {0}",LoadingSliderBar.value.ToString("0.00%"));
            }
            else
            {
                if (www != null)
                {
                    LoadingSliderBar.value = www.progress;
                }
                if (downloadTotalCount != 0)
                {
                    LoadingInfoTitle.text = Language.Get("UNZIP_CONFIG") + "(" + downloadCurrentIndex + "/" + downloadTotalCount + ")";
                    LoadingSliderBar.value = (float)downloadCurrentIndex / (float)downloadTotalCount;
                    LoadingInfoLbl.text = string.Format(Language.Get("UNDERWAY"), LoadingSliderBar.value.ToString("0.00%"));
                }

            }
        }
    }

    /// <summary>
    /// Instantiates the bundle's main asset and unloads the bundle with false, so the instantiated
    /// object keeps its loaded assets. A request error throws, and a missing bundle is only logged.
    /// </summary>
    void LoadIConData(WWW www, string fileName)
    {
        if(www.error!=null)
        { 
           throw new Exception(string.Empty + Language.Get("BASEDATA_LOAD_FAIL")+" " + www.error + " file name "+fileName);
        }
        AssetBundle iconAssets = www.assetBundle;
        if (iconAssets == null)
        {
            Debug.LogError(" Can't not find IConData ");
            return;
        }
        GameGlobal.InstanceGameObject(iconAssets.mainAsset);
        iconAssets.Unload(false);
    }

    /// <summary>
    /// Returns the file's MD5 as 32 lowercase hex characters, two per byte; any failure is rethrown
    /// with the original exception text.
    /// </summary>
    private string getMD5(string FilePath)
    {
        StringBuilder sb = new StringBuilder();
        FileStream file = null;
        MD5 md5 = null;
        byte[] retVal = null;
        try
        {
            file = new FileStream(FilePath, FileMode.Open);
            md5 = new MD5CryptoServiceProvider();
            retVal = md5.ComputeHash(file);

            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }

            return sb.ToString();
        }
        catch (Exception ex)
        {
            throw new Exception("GetMD5HashFromFile() fail,error:" + ex.ToString());
        }
        finally
        {
            md5.Clear();
            Array.Clear(retVal, 0, retVal.Length);
            retVal = null;
            file.Close();
            sb.Remove(0, sb.Length);
            sb = null;
        }
    }

    /// <summary>
    /// Same MD5 hex format as the file overload, computed over an in-memory byte array.
    /// </summary>
    private string getMD5(byte[] data)
    {
        StringBuilder sb = new StringBuilder();
       
        MD5 md5 = null;
     
        try
        {
            md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(data);

            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }

            return sb.ToString();
        }
        catch (Exception ex)
        {
            throw new Exception("GetMD5HashFromFile() fail,error:" + ex.ToString());
        }
        finally
        {
            md5.Clear();
            sb.Remove(0, sb.Length);
            sb = null;
        }
    }

    /// <summary>
    /// Hides the message, opens the client download link from UI_Languag if that object exists,
    /// then quits the application either way.
    /// </summary>
    public void OnDownloadApk()
    {
        if (MessageWindow.Instance != null)
        {
            MessageWindow.Instance.Hide();
        }
        if (UI_Languag.Instance!=null)
        {
            Debug.Log(UI_Languag.Instance.url);
            Application.OpenURL(UI_Languag.Instance.url);
        }
        Application.Quit();
    }

    void Clear()
    { }

    /// <summary>
    /// Removes the OK button's click delegate and drops references to the prefab, button and
    /// manifest.
    /// </summary>
    void OnDestroy()
    {
        NoticeSelectPre = null;
        UIEventListener.Get(btnOK).onClick = null;
        btnOK = null;
        m_ResouceInfo = null;
    }

    //设置选中特效
    internal void SetSelectEff(Transform transform)
    {
        selectEff.SetActive(true);
        selectEff.transform.parent = transform;
        selectEff.transform.localPosition = Vector3.zero;
        selectEff.transform.localEulerAngles = Vector3.zero;
        selectEff.transform.localScale = Vector3.one;
    }

}
