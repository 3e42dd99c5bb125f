/*
 * Bridges the game to a native Android layer: each public method gets the current activity through
 * UnityPlayer.currentActivity and calls a named Java method with login, payment, role or event
 * data. A few methods instead call the TalkingDataGA/TDGA analytics classes, TestinCrashHelper or
 * a game-server message. Most branches depend on m_eSDKType, which InitSDKType sets once, and on
 * the channel config from FenleVexConfig (its m_strDesc text and m_iId). doPay records the last
 * order in currentPrice and the G_ fields, and Recharge later reads currentPrice. The UC namespace
 * below signs and posts a JSON envelope over HTTP and defines the shape its reply is parsed into.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

public class SDKManager : MonoBehaviour
{
    const int MAX_SDK_NUM = 201;
    private const string testinKey = "YOUR_TESTIN_APP_KEY";
    string talkDataKey = "YOUR_TALKINGDATA_APP_ID";

    /// <summary>
    /// Set once in InitSDKType and read by the login, pay and reporting methods to choose per-SDK
    /// behaviour; doPay reads it through GameMain.GetSDKManager() rather than through this
    /// instance.
    /// </summary>
    [HideInInspector]
    public ESDKType m_eSDKType;
    bool isLoginOk = false;
    /// <summary>
    /// Price of the most recent doPay call. Recharge reports it as "money", so it stays 0 until a
    /// payment has been started.
    /// </summary>
    int currentPrice = 0;

    /// <summary>
    /// Set at the end of doPay to the indexId, price, generated order number and extinfo string of
    /// the last order.
    /// </summary>
    public int G_indexID;
    public int G_Price;
    public string G_orderID = string.Empty;
    public string G_appExt = string.Empty;

    /// <summary>
    /// Parses the type code and creates a persistent "SDKCallback" object. int.Parse throws on
    /// non-numeric text, and values outside 0..MAX_SDK_NUM-1 fall back to 0, so "250" becomes
    /// ESDKType 0.
    /// </summary>
    public void InitSDKType(string esdkType)
    {
        int sdkType = int.Parse(esdkType);
        if (sdkType < 0 || sdkType >= MAX_SDK_NUM)
            sdkType = 0;
        m_eSDKType = (ESDKType)sdkType;
        // DontDestroyOnLoad keeps this object alive across scene loads. Each call to InitSDKType
        // creates another such object.
        GameObject go = new GameObject("SDKCallback");
        DontDestroyOnLoad(go);
        // Only types other than ESDK_ALLSDK get the SDKCallback and IOSIAPCallback components; for
        // ESDK_ALLSDK the object stays empty.
        if (m_eSDKType != ESDKType.ESDK_ALLSDK)
        {
            go.AddComponent<SDKCallback>();
            go.AddComponent<IOSIAPCallback>();
        }

       
    }
    #region 注册SDK
    public void DoRegistSDK()
    {
        CConfig curConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
        // Registration runs only when the channel description contains "ice". It passes the
        // current SDKCallback.UserId, so it belongs after login has filled that value.
        if (!curConfig.m_strDesc.Contains("ice"))
        {
            return;
        }
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Any exception from the Java call is caught here and the method returns normally;
                // the same pattern guards every native call below.
                try
                {
                    activity.Call("DoRegist", SDKCallback.UserId);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
    #endregion
    #region 登录接口
    /// <summary>
    /// 登录接口
    /// </summary>
    public void DologinSDK()
    {
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The loading overlay is shown before the native login starts; this method never
                // hides it again.
                GameMain.Instance.loadData.gameObject.SetActive(true);
                try
                {
                    activity.Call("DoLogin");
                }
                catch (Exception ex)
                {
                }
            }
        }
    }

    public void DoLoginTencentType(int type)
    {
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    // Only ESDK_TMSDK forwards the login type to DoLoginByQQAndWeiXin; for every
                    // other type this method makes no native call.
                    switch (m_eSDKType)
                    {
                        case ESDKType.ESDK_TMSDK:
                            activity.Call("DoLoginByQQAndWeiXin", type);
                            break;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
    #endregion

    public void DoLogout(int type = 1)
    {
        // Local SDK ids are cleared first, so they are reset even if the native logout then
        // throws. type defaults to 1.
        SDKCallback.ResetId();
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    activity.Call("DoLogout", type);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }

    public void DoSubmitRoleInfo()
    {
        CConfig curConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
        if (curConfig == null) return;
        // This is an exact match, so only a description of exactly "dny" submits. Variants such as
        // "dnyMZW", which pass the Contains checks in doPay, are skipped here.
        if (curConfig.m_strDesc != "dny") return;

        string userId = Single<CAccountData>.Instance.m_uiPTID.ToString();
        uint roleId = Single<CAccountData>.Instance.m_uiCharID;
        string zoneName = Single<CAccountData>.Instance.m_stZoneName;
        string roleName = Single<CAccountData>.Instance.m_stNickName;
        int level = Single<CAccountData>.Instance.m_ucLevel;
        // Joins the fields with underscores: PTID 7, zone "S1", role 42, name "Ann" and level 9
        // give "7_S1_42_Ann_9".
        string roleInfo = userId + "_" + zoneName + "_" + roleId + "_" + roleName + "_" + level;

        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    activity.Call("DoSubmitRoleInfo", roleInfo);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }

    public void SetLanguage()
    {
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    activity.Call("SetLanguage", GameGlobal.lc.ToString());
                }
                catch (Exception ex)
                {
                }
            }
        }
    }

    #region 社交接口

    /// <summary>
    /// 分享接口
    /// </summary>
    public void doShare()
    {
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    // Both switch branches make the same DoShare call, so every SDK type is
                    // handled alike; doInvite, doExit and GiftExchange follow the same form.
                    switch (m_eSDKType)
                    {
                        case ESDKType.ESDK_ALLSDK:
                            activity.Call("DoShare");
                            break;
                        default:
                            activity.Call("DoShare");
                            break;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
    /// <summary>
    ///邀请接口
    /// </summary>
    public void doInvite()
    {
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    switch (m_eSDKType)
                    {
                        case ESDKType.ESDK_ALLSDK:
                            activity.Call("DoInvite");
                            break;
                        default:
                            activity.Call("DoInvite");
                            break;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// payType is appended to the order data only when the channel description contains "dny".
    /// </summary>
    public void doPay(int indexId, int price, bool isLoadWait = true, byte payType = 0 /* 0-支付宝支付 1-微信支付*/)
    {
        // ESDK_ALLSDK builds never pay through this method.
        if (GameMain.GetSDKManager().m_eSDKType == ESDKType.ESDK_ALLSDK)
            return;
        CConfig curConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
        // Without a channel config no order is built: the UI switches to message state and shows
        // READ_CHANNEL_ERROR.
        if (curConfig == null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
            return;
        }

        System.Random ran = new System.Random();
        // The order number is the description, then a timestamp, then three digits. hh is the
        // 12-hour clock, and Random.Next(100, 999) yields 100..998. For description "dny" at
        // 14:05:09, the result is "dny", then the date digits, then "020509", then a number such
        // as "517".
        string pOrderNumber = curConfig.m_strDesc + System.DateTime.Now.ToString("yyyyMMddhhmmss") + ran.Next(100, 999); // 内部订单号 (sdk, ‘C’ 内部订单)

        // Parsing the uint through its text means a PTID above int.MaxValue throws
        // OverflowException before any native call.
        int userid = int.Parse(Single<CAccountData>.Instance.m_uiPTID.ToString());
        uint accountId = Single<CAccountData>.Instance.m_uiAccountID;
        uint roleId = Single<CAccountData>.Instance.m_uiCharID;
        int channel = curConfig.m_iId;

        string zoneName = Single<CAccountData>.Instance.m_stZoneName;
        string roleName = Single<CAccountData>.Instance.m_stNickName;

        // The base extinfo is six underscore-joined fields: indexId 3, userid 10, accountId 20,
        // roleId 30, channel 5 and order "O" give "3_10_20_30_5_O".
        string extinfo = indexId + "_" + userid + "_" + accountId + "_" + roleId + "_" + channel + "_" + pOrderNumber;
        // The appends are cumulative. "dnyMZW" contains "dny", so it gets payType, zone and role
        // name and then the level. PP and KY SDK types add SDKCallback.UserId last.
        if (curConfig.m_strDesc.Contains("dny"))
        {
            extinfo += "_" + payType;
            extinfo += "_" + zoneName;
            extinfo += "_" + roleName;
        }
        if (curConfig.m_strDesc == "dnyMZW")
        {
            extinfo += "_" + Single<CAccountData>.Instance.m_ucLevel;
        }
        if (GameMain.GetSDKManager().m_eSDKType == ESDKType.ESDK_PPSDK || GameMain.GetSDKManager().m_eSDKType == ESDKType.ESDK_KYSDK)
        {
            extinfo += "_" + SDKCallback.UserId;
        }

        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                            activity.Call("DoPay", price, extinfo);//金额为分
                }
                catch (Exception ex)
                {
                }
            }
        }
        // The analytics charge request is skipped for channel id 200; for other channels, price
        // and the same order number go to TalkDataOnChargeRequest.
        if (curConfig.m_iId != 200)
            TalkDataOnChargeRequest(indexId, price, pOrderNumber);//启动订单
        // These fields are recorded even when the native call threw, because that exception is
        // caught above.
        currentPrice = price;
        G_indexID = indexId;
        G_Price = price;
        G_orderID = pOrderNumber;
        G_appExt = extinfo;
    }

    public void doExit()
    {
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    switch (m_eSDKType)
                    {
                        case ESDKType.ESDK_ALLSDK:
                            activity.Call("DoExit");
                            break;
                        default:
                            activity.Call("DoExit");
                            break;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
    }

    /// <summary>
    /// Sends a small event JSON with the type, m_strDnyUserID, sceneID and Star as quoted strings.
    /// The outer try also catches failures while creating the Java objects.
    /// </summary>
    public void DnySubmitDate(string type, int sceneID = 0, int Star = 0)
    {
        StringBuilder submitJson = new StringBuilder();
        submitJson.Append("{");
        submitJson.Append("\"_id\":\"" + type + "\"");
        submitJson.Append(",\"UserID\":\"" + Single<CAccountData>.Instance.m_strDnyUserID + "\"");
        submitJson.Append(",\"SceneID\":\"" + sceneID + "\"");
        submitJson.Append(",\"Star\":\"" + Star + "\"");
        submitJson.Append("}");
        string json = submitJson.ToString();
        try
        {
            using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    try
                    {
                        activity.Call("SubmitDate", json);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Reports a role snapshot under the given _id, then does follow-up work by type. createRole,
    /// enterServer and levelUp update the analytics account; createRole and enterServer also call
    /// SendTMLoginMsg.
    /// </summary>
    public void SubmitDate(string type, string guideId = "0", string eventID = "0")
    {
        string goldCoin = Single<CAccountData>.Instance.m_CoinArray[(byte)CAccountData.eCoinType.eCT_Gold].ToString();
        string guildName = GameGlobal.GuildName;
        string vipLevel = Single<CAccountData>.Instance.m_ucVIPLevel.ToString();

        string accountId = Single<CAccountData>.Instance.m_uiAccountID.ToString();
        string roleId = Single<CAccountData>.Instance.m_uiCharID.ToString();
        string roleName = Single<CAccountData>.Instance.m_stNickName;
        // The creation time is the seconds value from DateTimeToStamp applied to
        // FirstLoginDateTime.
        string roleCTime = DateTimeToStamp(Single<CAccountData>.Instance.FirstLoginDateTime).ToString();
        string career = string.Empty;
        ushort roleType = Single<CAccountData>.Instance.m_usRoleID;
        CHeroInfo hero = Single<GameConfig>.Instance.GetHeroInfo(roleType);
        // career stays empty when GameConfig has no hero for m_usRoleID.
        if (hero != null)
        {
            career = hero.Name;
        }
        int level = Single<CAccountData>.Instance.m_ucLevel;
        // zoneId carries m_uiPTID, the same value DoSubmitRoleInfo uses as userId.
        string zoneId = Single<CAccountData>.Instance.m_uiPTID.ToString();
        string zoneName = Single<CAccountData>.Instance.m_stZoneName;

        StringBuilder submitJson = new StringBuilder();
        // All values, numbers included, are written as quoted JSON strings by string
        // concatenation.
        submitJson.Append("{");
        submitJson.Append("\"_id\":\"" + type + "\"");
        submitJson.Append(",\"accountId\":\"" + accountId + "\"");
        submitJson.Append(",\"roleId\":\"" + roleId + "\"");
        submitJson.Append(",\"roleName\":\"" + roleName + "\"");
        submitJson.Append(",\"roleLevel\":\"" + level + "\"");
        submitJson.Append(",\"career\":\"" + career + "\"");
        submitJson.Append(",\"zoneId\":\"" + zoneId + "\"");
        submitJson.Append(",\"zoneName\":\"" + zoneName + "\"");
        submitJson.Append(",\"userGold\":\"" + goldCoin + "\"");
        submitJson.Append(",\"partyName\":\"" + guildName + "\"");
        submitJson.Append(",\"viplevel\":\"" + vipLevel + "\"");
        submitJson.Append(",\"roleCTime\":\"" + roleCTime + "\"");
        submitJson.Append("}");

        string json = submitJson.ToString();
        try
        {
            using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    try
                    {
                        activity.Call("SubmitDate", json);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }
        catch (Exception ex)
        {
        }

        // Runs after the native submit whatever its outcome, since that call's exceptions are
        // caught.
        if (type == "createRole" || type == "enterServer" || type == "levelUp")
        {
            SetUserDataTalkData(accountId, roleName, zoneId, level);
        }

        if (type == "enterServer" || type == "createRole")
        {
            SendTMLoginMsg();
        }
    }

    /// <summary>
    /// 玩家上报腾讯玩家数据
    /// </summary>
    public void SendTMLoginMsg()
    {
        // Only ESDK_TMSDK sends anything. The message carries the query string built from
        // SDKCallback login fields, followed by a second string that requests get_balance_m.
        switch (m_eSDKType)
        {
            case ESDKType.ESDK_TMSDK:
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMH_TECENT_LOGIN);
                string str = "openid={0}&openkey={1}&pay_token={2}&pf={3}&pfkey={4}&loginType={5}&zoneid={6}";
                // Fields are substituted in order: OpenId, Openkey, PayToken, Pf, PfKey and
                // LoginType, then m_uiPTID as zoneid.
                str = string.Format(str, SDKCallback.OpenId, SDKCallback.Openkey, SDKCallback.PayToken, SDKCallback.Pf, SDKCallback.PfKey, SDKCallback.LoginType,
                    Single<CAccountData>.Instance.m_uiPTID);
                msg.PushUtf8String(str);
                msg.PushUtf8String("&actionType=get_balance_m");
                msg.SendMsgToServer();
                break;
            default:
                break;
        }
    }

    #region 元宝充值成功


    /// <summary>
    /// money is currentPrice from the last doPay call rather than a parameter, so Recharge reports
    /// the price of whichever order was started most recently. gameCurrency is passed through as
    /// given.
    /// </summary>
    public void Recharge(int gameCurrency)
    {
        StringBuilder submitJson = new StringBuilder();
        submitJson.Append("{");
        submitJson.Append("\"_id\":\"Recharge\"");
        submitJson.Append(",\"money\":\"" + currentPrice + "\"");
        submitJson.Append(",\"gameCurrency\":\"" + gameCurrency + "\"");
        submitJson.Append("}");
        string json = submitJson.ToString();
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    activity.Call("SubmitDate", json);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
    #endregion



    #region 元宝消耗
    /// <summary>
    /// balance is the gold count read at the moment the report is built. giveAmount is a double and
    /// is written with its default string formatting.
    /// </summary>
    public void Givecurrency(double giveAmount, string eventname)
    {
        string goldCoin = Single<CAccountData>.Instance.m_CoinArray[(byte)CAccountData.eCoinType.eCT_Gold].ToString();

        StringBuilder submitJson = new StringBuilder();
        submitJson.Append("{");
        submitJson.Append("\"_id\":\"Givecurrency\"");
        submitJson.Append(",\"giveAmount\":\"" + giveAmount + "\"");
        submitJson.Append(",\"givePoint\":\"" + eventname + "\"");
        submitJson.Append(",\"balance\":\"" + goldCoin + "\"");
        submitJson.Append("}");
        string json = submitJson.ToString();
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    activity.Call("SubmitDate", json);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
    #endregion

    #region 元宝花费
    /// <summary>
    /// Has the same shape as Givecurrency, but uses the amount/point keys and an int amount.
    /// </summary>
    public void ConsumeCurrency(int giveAmount, string eventname)
    {
        string goldCoin = Single<CAccountData>.Instance.m_CoinArray[(byte)CAccountData.eCoinType.eCT_Gold].ToString();

        StringBuilder submitJson = new StringBuilder();
        submitJson.Append("{");
        submitJson.Append("\"_id\":\"ConsumeCurrency\"");
        submitJson.Append(",\"amount\":\"" + giveAmount + "\"");
        submitJson.Append(",\"point\":\"" + eventname + "\"");
        submitJson.Append(",\"balance\":\"" + goldCoin + "\"");
        submitJson.Append("}");
        string json = submitJson.ToString();
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    activity.Call("SubmitDate", json);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Reports completion (taskState 1) with the configured task type; a task id unknown to
    /// GameConfig sends nothing.
    /// </summary>
    public void CompleteTask(ushort taskId)
    {
        CTaskInfo taskInfo = Single<GameConfig>.Instance.GetTaskInfo(taskId);
        if (taskInfo != null)
        {
            StringBuilder submitJson = new StringBuilder();
            submitJson.Append("{");
            submitJson.Append("\"_id\":\"TASK\"");
            submitJson.Append(",\"taskType\":\"" + taskInfo.btTaskType + "\"");
            submitJson.Append(",\"taskID\":\"" + taskId + "\"");
            submitJson.Append(",\"taskName\":\"" + taskInfo.strDes + "\"");
            submitJson.Append(",\"taskState\":\"1\"");
            submitJson.Append("}");
            string json = submitJson.ToString();
            using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    try
                    {
                        activity.Call("SubmitDate", json);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the scene to a task id through m_CTaskIndex. With no entry, the id stays 0 and the
    /// search below looks for task 0.
    /// </summary>
    public void BeginTask(int SceneID)
    {
        int taskId = 0;
        if (Single<GameConfig>.Instance.m_CTaskIndex.ContainsKey((uint)SceneID))
        {
            taskId = Single<GameConfig>.Instance.m_CTaskIndex[(uint)SceneID];
        }
        // Scans each in-hand list. The first list containing the task sends a start report
        // (taskState 0, taskType fixed to "1"), and the break stops the scan there, even when
        // GetTaskInfo returned null.
        foreach (var _kv in Single<CAccountData>.Instance.m_TaskInHand)
        {
            if (_kv.Value.Contains((ushort)taskId))
            {
                CTaskInfo taskInfo = Single<GameConfig>.Instance.GetTaskInfo((ushort)taskId);
                if (taskInfo != null)
                {
                    StringBuilder submitJson = new StringBuilder();
                    submitJson.Append("{");
                    submitJson.Append("\"_id\":\"TASK\"");
                    submitJson.Append(",\"taskType\":\"1\"");
                    submitJson.Append(",\"taskID\":\"" + taskId + "\"");
                    submitJson.Append(",\"taskName\":\"" + taskInfo.strDes + "\"");
                    submitJson.Append(",\"taskState\":\"0\"");
                    submitJson.Append("}");
                    string json = submitJson.ToString();
                    using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            try
                            {
                                activity.Call("SubmitDate", json);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
                break;
            }
        }
    }

    public void InitTestin()
    {
        CConfig curConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
        if (curConfig == null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
            return;
        }

        // The channel description is passed along with the key.
        TestinCrashHelper.Init(testinKey, curConfig.m_strDesc);
    }

    public void InitTalkData()
    {
        CConfig curConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
        if (curConfig == null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
            return;
        }
        // Channel id 200 reassigns talkDataKey before the check below.
        if (curConfig.m_iId == 200)
            talkDataKey = "YOUR_TALKINGDATA_APP_ID";
        // The analytics session starts only for descriptions that do not contain "dny".
        if (!curConfig.m_strDesc.Contains("dny"))
            TalkingDataGA.OnStart(talkDataKey, curConfig.m_strDesc);
    }

    private void SetUserDataTalkData(string accountId, string nickname, string serverid, int level)
    {
        CConfig curConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
        if (curConfig == null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
            return;
        }
        // Uses the same "dny" exclusion as InitTalkData, so account data is set only for channels
        // where InitTalkData starts a session.
        if (!curConfig.m_strDesc.Contains("dny"))
        {
            TDGAAccount.SetAccount(accountId);
            Single<TDGAAccount>.Instance.SetAccountName(nickname);
            Single<TDGAAccount>.Instance.SetGameServer(serverid);
            Single<TDGAAccount>.Instance.SetLevel(level);
        }
    }

    public void TalkDataOnChargeRequest(int payId, int money, string orderId)
    {

        CConfig curConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
        if (curConfig == null)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
            return;
        }

        string payType = payId.ToString();//将充值方式作为支付类型。
        double currencyAmount = money;//充值金额
        string currencyType = "CNY";//币种
        // The virtual currency is ten times money, so 600 gives 6000. payId becomes the payment
        // type text, the channel description becomes the payment channel, and the currency is
        // fixed to CNY.
        double virtualCurrencyAmount = money*10;//获得的游戏币
        string paymentType = curConfig.m_strDesc;//充值渠道

        TDGAVirtualCurrency.OnChargeRequest(orderId, payType, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public void GiftExchange(string giftCode)
    {
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = aClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                try
                {
                    switch (m_eSDKType)
                    {
                        case ESDKType.ESDK_ALLSDK:
                            activity.Call("GiftExchange", giftCode);
                            break;
                        default:
                            activity.Call("GiftExchange", giftCode);
                            break;
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
    }

    /// <summary>
    /// 通话返回0-通话结束1-通话开始
    /// </summary>
    /// <param name="str"></param>
    public void TelephoneCallBack(string str)
    {
        // Any value other than "0" pauses the game through OnStopGameEvent, but only while the
        // game window exists and is active; "0" does nothing here.
        if (str != "0")
        {
            if (GameWindow.Instance != null && GameWindow.Instance.gameObject.activeInHierarchy)
                GameWindow.Instance.OnStopGameEvent(null);
        }
    }

    /// <summary>
    /// Returns the host tagged in the "host&amp;&amp;type" form that getIPType splits. The type
    /// written here is always ipv4, and mPort is not read.
    /// </summary>
    private string GetIPv6(string mHost, string mPort)
    {
        string mIPv6 = mHost + "&&ipv4";
        return mIPv6;
    }

    /**
    * 解析服务器IP为Ipv4还是Ipv6
    * @param serverIp
    * @param serverPorts
    * @return
    */
    public void getIPType(string serverIp, string serverPorts, out string newServerIp, out AddressFamily mIPType)
    {
        // The defaults stand unless the split yields a second part equal to "ipv6". In that case
        // the first part becomes the address and the family switches to InterNetworkV6. With
        // GetIPv6 above, the result is serverIp over InterNetwork.
        mIPType = AddressFamily.InterNetwork;
        newServerIp = serverIp;
        try
        {
            string newIp = GetIPv6(serverIp, serverPorts);
            if (!string.IsNullOrEmpty(newIp))
            {
                string[] strs = Regex.Split(newIp, "&&");
                if (strs != null && strs.Length >= 2)
                {
                    string type = strs[1];

                    if (type == "ipv6")
                    {
                        newServerIp = strs[0];
                        mIPType = AddressFamily.InterNetworkV6;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("GetIPv6 error:" + ex);
        }
    }
    /// <summary>
    /// Returns the seconds between time and the Unix epoch taken in local time, truncated to int; a
    /// time exactly one day after that start gives 86400.
    /// </summary>
    private int DateTimeToStamp(System.DateTime time)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }
}

#region Json相关
namespace UC
{
    public class AccessProxy
    {
        public AccessProxy()
        {

        }

        /// <summary>
        /// Builds the request envelope: an id from DateTime.Now.Ticks, the service name, the game
        /// id, a signature, encrypt "md5" and the raw data. LitJson serialises it, and it is posted
        /// to the host and service URL from UCConfig.
        /// </summary>
        public string doPost(string service, SortedDictionary<string, string> data)
        {

            Dictionary<string, object> client = new Dictionary<string, object>();
            client.Add("id", DateTime.Now.Ticks);

            client.Add("service", service);

            Dictionary<string, object> game = new Dictionary<string, object>();
            game.Add("gameId", UCConfig.gameid);

            client.Add("game", game);

            //生成签名
            string text = "";
            // The signature text is key=value pairs with no separator, in the SortedDictionary's
            // key order, followed by apikey. {sid: abc} signs "sid=abc" plus apikey, and null data
            // signs apikey alone.
            if (data != null)
            {
                IDictionaryEnumerator iter = data.GetEnumerator();
                while (iter.MoveNext())
                {
                    text += iter.Entry.Key + "=" + iter.Entry.Value;
                }
            }

            string input = text + UCConfig.apikey;
            string md5 = Md5(input);
            client.Add("sign", md5);

            client.Add("encrypt", "md5");

            client.Add("data", data);

            string json = LitJson.JsonMapper.ToJson(client);
            string serverhost = UCConfig.getServerHost();
            string servcieUrl = UCConfig.getServiceUrl();
            string jsonStr = doPost(serverhost, servcieUrl, json);

            return jsonStr;
        }


        /// <summary>
        /// Returns the lowercase hex of the MD5 digest, two characters per byte, so the result is
        /// always 32 characters. The input bytes come from Encoding.Default.
        /// </summary>
        public static string Md5(string input)
        {
            var md5 = System.Security.Cryptography.MD5.Create();
            byte[] result = md5.ComputeHash(Encoding.Default.GetBytes(input));
            var builder = new StringBuilder();

            for (int i = 0; i < result.Length; i++)
            {
                builder.Append(result[i].ToString("x2"));
            }
            return builder.ToString();
        }


        //http access
        private string doPost(string serverHost, string servcieUrl, string body)
        {

            string address = string.Format("{0}/{1}", serverHost, servcieUrl);
            if (string.IsNullOrEmpty(address))
            {
                return "false";
            }

            UTF8Encoding encoding = new UTF8Encoding();
            byte[] byte1 = null;
            HttpWebRequest request = null;
            try
            {

                request = (HttpWebRequest)WebRequest.Create(address);
            }
            catch (Exception)
            {
                // Every failure path returns the literal string "false" instead of throwing, so
                // callers have to treat that text as an error.
                return "false";
            }

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // The timeout is in milliseconds: 1000 × 5 seconds gives 5000.
            request.Timeout = 1000 * UCConfig.getResponseTimeOut();

            if (body == null)
            {
                request.ContentLength = 0;
            }
            else
            {

                byte1 = encoding.GetBytes(body);
                request.ContentLength = byte1.Length;
            }
            HttpWebResponse response = null;
            try
            {
                Stream stream1 = request.GetRequestStream();
                stream1.Write(byte1, 0, byte1.Length);
                stream1.Close();

                response = (HttpWebResponse)request.GetResponse();
            }
            catch (Exception)
            {

                return "false";
            }


            // Only a 200 response yields the body, read as UTF-8; any other status returns
            // "false".
            if (response.StatusCode == HttpStatusCode.OK)
            {
                Stream stream2 = response.GetResponseStream();
                StreamReader reader = new StreamReader(stream2, Encoding.GetEncoding("UTF-8"));
                string str = reader.ReadToEnd();
                reader.Close();
                stream2.Close();
                return str;
            }
            else
            {
                return "false";
            }


        }
    }

    /// <summary>
    /// LitJson's ToObject in GetUCId fills this class; property names must match the reply's JSON
    /// keys exactly for the fields to be set.
    /// </summary>
    public class JsonResponse
    {
        public JsonResponse()
        {

        }

        public long id
        {
            get;
            set;
        }

        public State state { set; get; }

        public VerifySessionResponseData data
        {
            get;
            set;
        }

        public class State
        {
            public State()
            {

            }

            public int code
            {
                get;
                set;
            }

            public string msg { set; get; }
        }

        public class VerifySessionResponseData
        {
            public VerifySessionResponseData()
            {

            }
            public string accountId { set; get; }

            public string creator { set; get; }

            public string nickName { get; set; }
        }
    }
}
#endregion
