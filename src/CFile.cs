/*
 * Loads per-channel game settings from a CSV resource into a table of CConfig rows keyed by
 * platform ID, then picks the row for the running channel. Load must run before GetCurConfig. Load
 * seeks the keyword "joingames" and reads a row count and a default platform ID. It then fills one
 * CConfig per line in a fixed column order. GetCurConfig asks the Android activity for a channel
 * ID, which replaces the default when the call succeeds, and keeps the row once it is found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region 最新代码

#region CConfig

public class CConfig
{
    public int m_iId = 0;                                                // 平台ID
    public string m_strUrlHead = string.Empty;                          //url头
    public string m_strUrlArea = string.Empty;                          //对于渠道后台来说

    //标准登陆类型 google apple 或者同时支持 google apple
    public int m_iLoginType = 0;
    public int m_iGameCopyRight = 0;
    public int m_iGameBigCopy = 0;
    public int m_iGameSmallCopy = 0;
    public int m_iGamePackCopy = 0;
    public int m_iNoticeId = 0;
    public string m_strSiteKey = string.Empty;
    public int m_iPayType = 0;

    public bool m_bTestDownload = false;
    public string m_strDesc = string.Empty;

    //外网登录器可以修改此项为0
    public int m_iInnerCopy = 1;
}

#endregion

#region FenleVexConfig

public class FenleVexConfig
{
    public static FenleVexConfig Instance { get { return Single<FenleVexConfig>.Instance; } }
    /// <summary>
    /// Starts at 1. Load replaces it with the header value, and GetCurConfig replaces it with the
    /// device channel ID when one is returned.
    /// </summary>
    private int m_iGamePlatform = 1;

    /// <summary>
    /// Keyed by m_iId. A later row with the same ID replaces an earlier one.
    /// </summary>
    private Dictionary<int, CConfig> m_oGameConfig = new Dictionary<int, CConfig>();
    /// <summary>
    /// Stays null until a lookup finds a row, so GetCurConfig retries the lookup on every call
    /// until then.
    /// </summary>
    private CConfig m_pCurConfig;

    /// <summary>
    /// Calls the Java method GetChannelID on Unity's current activity. Any exception, for example
    /// when the activity has no such method, becomes -1, which callers treat as "no channel".
    /// </summary>
    private int GetChannelID()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    return jo.Call<int>("GetChannelID");
                }
            }
        }
        catch (System.Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// Returns false at the first field that cannot be read. Rows parsed before that point stay in
    /// m_oGameConfig.
    /// </summary>
    public bool Load(string faileName)
    {
        IcCSVFile file = LoadResourceTxt.GetCSVFile(faileName);
        if (null == file)
            return false;

        // The header after the keyword holds the row count, followed by the default platform ID.
        if (!file.SkipToKeyWord("joingames", IcCSVFile.NEXTWORD))
            return false;


        int iNum = 0;//条数
        int iTmp = 0;

        if (!file.TextGetInt(out iNum, IcCSVFile.NEXTWORD))
            return false;


        if (!file.TextGetInt(out m_iGamePlatform, IcCSVFile.NEXTLINE))
            return false;

        CConfig pCfg = null;
        int i = 0;
        for (; i < iNum; i++)
        {
            pCfg = new CConfig();
            if (!file.TextGetInt(out pCfg.m_iId, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out iTmp, IcCSVFile.NEXTWORD))
                return false;
            // Any positive value sets the flag; zero or a negative value clears it.
            pCfg.m_bTestDownload = iTmp > 0 ? true : false;

            if (!file.TextGetString(out pCfg.m_strUrlHead, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out pCfg.m_iLoginType, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out pCfg.m_iGameCopyRight, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out pCfg.m_iGameBigCopy, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out pCfg.m_iGameSmallCopy, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out pCfg.m_iGamePackCopy, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetString(out pCfg.m_strUrlArea, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out pCfg.m_iNoticeId, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetString(out pCfg.m_strSiteKey, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out pCfg.m_iPayType, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetString(out pCfg.m_strDesc, IcCSVFile.NEXTWORD))
                return false;

            if (!file.TextGetInt(out pCfg.m_iInnerCopy, IcCSVFile.NEXTWORD))
                return false;


            // Uses the indexer instead of Add, so a duplicate ID overwrites the earlier row
            // instead of throwing.
            m_oGameConfig[pCfg.m_iId] = pCfg;

            // Moves past any extra columns, so each row starts reading at the beginning of its own
            // line.
            file.NextLine();
        }

        // A normal loop exit always has i == iNum, so this is true once every row has parsed. A
        // count of 0 or less gives true with no rows loaded.
        return i == iNum ? true : false;
    }

    private CConfig GetGameConfig(int iId)
    {
        CConfig pCfg = null;
        m_oGameConfig.TryGetValue(iId, out pCfg);
        return pCfg;
    }

    public CConfig GetCurConfig()
    {
        if (m_pCurConfig == null)
        {
            // The activity is queried again here. The value from that second call is stored in
            // SDKCallback.ChannelID and used as the lookup key.
            if (GetChannelID() != -1)
            {
				SDKCallback.ChannelID = GetChannelID();
                m_iGamePlatform=SDKCallback.ChannelID;
            }
            m_pCurConfig = GetGameConfig(m_iGamePlatform);
        }

        // If no row matches the platform, the localized error is shown on every call, and null is
        // returned.
        if (m_pCurConfig == null)
        {
            MGUtility.Message(Language.Get("READ_CHANNEL_ERROR"));
        }

        return m_pCurConfig;
    }
}
#endregion
#endregion
