/*
 * Runs a startup chain that fetches channel settings and the localized hint text before version
 * checking, with each coroutine starting the next when it ends. A check file sets isCheck, a
 * download file fills url, and the config file sets the server address and asset root. The hint
 * text is then read locally or downloaded, and checkVersion decodes it and switches the UI to
 * eUI_VersionCheck. The www field is shared by the steps that use it, and OnDestroy disposes it if
 * a download is still pending.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class UI_Languag :BaseWindow {

    private static UI_Languag _ins;

    public static UI_Languag Instance
    {
        get { return _ins; }
        private set { _ins = value;}
    }

    private WWW www = null;
    private CConfig config;
    private bool isCheck = false;
    private string languagPath;
    CResouceInfo m_ResouceInfo;
    public string url;
    private void Awake()
    {
        base.Awake(true);
        _ins = this;
        CUIManager.Instance.DesortyLastPopupUI(true);
        config = FenleVexConfig.Instance.GetCurConfig();
        // With no channel config the chain never starts; only a message is shown.
        if (config == null)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
            return;
        }
        // config.m_strUrlHead is a format string whose {0} receives the file name, here
        // "shenhe.txt".
        string checkurl = string.Format(config.m_strUrlHead,"shenhe.txt");
        checkurl = GameGlobal.UrlWithRandomSeed(checkurl);
        StartCoroutine(LoadCheckInfo(checkurl));
    }

    private IEnumerator LoadCheckInfo(string text)
    {
        www = new WWW(text);
        yield return www;
        if (www.error == null)
        {
            // isCheck becomes true only when the download succeeds and its text, trimmed and with
            // carriage returns removed, parses as an int equal to config.m_iInnerCopy; for
            // example, "12\r\n" becomes "12". Any failure leaves it false and the chain goes on.
            string check = www.text.Trim().Replace("\r",string.Empty);
            int tmp ;
            if(int.TryParse(check,out tmp)  && tmp== config.m_iInnerCopy)
            {
                isCheck = true;
            }
        }
        www.Dispose();
        www = null;

        string svlist = string.Format(config.m_strUrlHead, "download.txt");
        svlist = GameGlobal.UrlWithRandomSeed(svlist);
        StartCoroutine(LoadTxtInfo(svlist));
    }


    private IEnumerator LoadTxtInfo(string text)
    {
        www = new WWW(text);
        yield return www;
        // A failed download only shows a message; LoadConfig runs either way.
        if (www.error == null)
        {
              url = www.text;

        }
        else
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("DOWNLOAD_NOT_FIND"));
            }
        }
        www.Dispose();
        www = null;

        LoadConfig();
    }

    private void LoadConfig()
    {
        // This local url hides the public url field, so the field keeps the download.txt text.
        string url = string.Empty;
        url = string.Format(config.m_strUrlHead, "Config.txt");
        url = GameGlobal.UrlWithRandomSeed(url);
        StartCoroutine(ReadConfig(url));
    }

    private IEnumerator ReadConfig(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("WRONG"), Language.Get("NETWORK_ERROR"), eMessageButtonType.eConfirmButton);
                MessageWindow.Instance.OnConfirmEvent = new MessageWindow.OnConfirmButton(GameMain.Instance.OnMessageQuitEvent);
            }
            www.Dispose();
            www = null;
            yield break;
        }
        // The text is split on '|' and each of the first two parts on '='; for "a=X|b=Y", ServerIP
        // becomes "X" and the asset root becomes "Y". Fewer than two parts, or a part without '=',
        // throws IndexOutOfRangeException.
        string sp = www.text;
        string[] arry = sp.Split('|');
        GameGlobal.ServerIP = arry[0].Split('=')[1];
        GameGlobal.WebAssetsBundleRootURL = arry[1].Split('=')[1];
        GameMain.Instance.dragOffset = 0.15f;
        // isCheck, set by LoadCheckInfo, decides which folder is appended to the asset root.
        if(isCheck )
        {
            GameGlobal.WebAssetsBundleRootURL += "/AndroidCheck/";
        }else
        {
            GameGlobal.WebAssetsBundleRootURL += "/Android/";
        }
        www.Dispose();
        www = null;
        Array.Clear(arry, 0, arry.Length);
        arry = null;
        sp = null;

        // Without a saved key the language follows the system language. A saved value must be a
        // LanguageCode name, since Enum.Parse throws otherwise.
        if (!PlayerPrefs.HasKey(GameGlobal.LanguagKey))
        {
            MGUtility.SetLanguage(Language.LanguageNameToCode(Application.systemLanguage));
        }
        else
        {
            MGUtility.SetLanguage((LanguageCode)Enum.Parse(typeof(LanguageCode), PlayerPrefs.GetString(GameGlobal.LanguagKey)));
        }
        StartCoroutine(LoadLocalLanguag());
    }

    private IEnumerator LoadLocalLanguag()
    {
        string pathUrl = string.Format("{0}Hint{1}.txt", GameGlobal.ReadPlatformPath, GameGlobal.lc.ToString());
        Debug.Log("LocalLanguag: " + pathUrl);
        www = new WWW(pathUrl);
        yield return www;
        // When no local copy can be read, the server copy is fetched instead.
        if (www.error != null)
        {
            www.Dispose();
            www = null;
            StopCoroutine(LoadLocalLanguag());
            StartCoroutine(LoadServerLanguag());
            yield break;
        }
        StartCoroutine(checkVersion(www.bytes));
        www.Dispose();
        www = null;
    }

    private IEnumerator LoadServerLanguag()
    {
        languagPath = string.Format("{0}Hint{1}.txt", GameGlobal.WebAssetsBundleRootURL, GameGlobal.lc.ToString());
        Debug.Log("LoadServerLanguag: " + languagPath);
        www = new WWW(languagPath);
        yield return www;
        if (www.error != null)
        {
            www.Dispose();
            www = null;
            // Stops once the fallback language is the one that just failed.
            LanguageCode failedLc = GameGlobal.lc;
            MGUtility.SetLanguage(LanguageCode.EN);
            if (GameGlobal.lc == failedLc)
            {
                CUIManager.Instance.UIState = eUIState.eUI_Message;
                if (MessageWindow.Instance != null)
                {
                    MessageWindow.Instance.Show(Language.Get("WRONG"), Language.Get("NETWORK_ERROR"), eMessageButtonType.eConfirmButton);
                    MessageWindow.Instance.OnConfirmEvent = new MessageWindow.OnConfirmButton(GameMain.Instance.OnMessageQuitEvent);
                }
                yield break;
            }
            // The retry runs as a new coroutine and this one ends, so the server is tried at most
            // twice: the chosen language, then EN.
            languagPath = string.Format("{0}Hint{1}.txt", GameGlobal.WebAssetsBundleRootURL, GameGlobal.lc.ToString());
            StopCoroutine(LoadServerLanguag());
            StartCoroutine(LoadServerLanguag());
            yield break;
        }
        // The downloaded text is saved under GameGlobal.WritePlatformPath with the same
        // Hint{code}.txt name before it is decoded.
        File.WriteAllBytes(string.Format("{0}Hint{1}.txt", GameGlobal.WritePlatformPath, GameGlobal.lc.ToString()), www.bytes);
        StartCoroutine(checkVersion(www.bytes));
        www.Dispose();
        www = null;
    }

    private IEnumerator checkVersion(byte[] value)
    {
        string path = GameGlobal.WebAssetsBundleRootURL + "Version.obj";
        path = GameGlobal.UrlWithRandomSeed(path);
        Debug.Log(path);
        WWW www = new WWW(path);
        yield return www;
        if (www.error != null)
        {
            CUIManager.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.Show(Language.Get("WRONG"), Language.Get("NETWORK_ERROR"), eMessageButtonType.eConfirmButton);
                MessageWindow.Instance.OnConfirmEvent = new MessageWindow.OnConfirmButton(GameMain.Instance.OnMessageQuitEvent);
            }
            www.Dispose();
            www = null;
            StopCoroutine("checkVersion");
            Debug.LogError(Language.Get("NETWORK_ERROR"));
            yield break;
        }
        // The m_ucDataSz value of the version info becomes the key GetDataStr uses on the hint
        // bytes.
        m_ResouceInfo = new CResouceInfo(www.bytes);
        yield return www;
        www.Dispose();
        www = null;
        string str=GetDataStr(value, m_ResouceInfo.m_ucDataSz);
        Language.DoSwitch(GameGlobal.lc, str);
        CUIManager.Instance.UIState = eUIState.eUI_VersionCheck;

    }
    /// <summary>
    /// A key of 0 leaves the bytes as they are. Otherwise each byte is XORed with the key, and the
    /// key is then XORed with that byte's original value, changing the array in place. Example: key
    /// 5 and bytes 3, 7 give 3^5=6, the key becomes 5^3=6, then 7^6=1.
    /// </summary>
    private string GetDataStr(byte[] datas, byte code)
    {
        if (code != 0)
        {
            for (int i = 0; i < datas.Length; ++i)
            {
                byte tmp = datas[i];
                datas[i] ^= (byte)code;
                code ^= tmp;
            }
        }

        return System.Text.Encoding.UTF8.GetString(datas).Trim();
    }

    /// <summary>
    /// Clears the singleton and disposes the shared www if a download is still running.
    /// </summary>
    void OnDestroy()
    {
        _ins = null;
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

}
