/*
 * Holds the UC service settings and the session check that turns an SDK session id into a game
 * login. GetUCId posts the sid through AccessProxy and parses the reply into JsonResponse. On
 * success it builds SDKCallback.UserId and logs in through LoginWindow, while UCConfig supplies
 * the host, path, key, game id and timeout.
 */
using UnityEngine;

using System.Collections.Generic;
using UC;
using System;
public static class UCConfig
{

    public static bool DebugMode = false;

    public const string VERIFYSESSION = "account.verifySession";
    public const string BINDCREATE = "ucid.bind.create";
    public const string GAMEDATA = "ucid.game.gameData";
    public const string IPLIST = "system.getIPList";

    //以下参数需要正确填写
    public static int cpid = 0;
    public static int gameid = 0;
    public static string apikey = "YOUR_UC_API_KEY";
    public static bool enablePayHistory = false; //是否启用查看支付记录 
    public static bool enableLogout = false;//是否启用SDK管理   

    public static bool inited = false;
    public static int initRetryTimes = 0;
    public static bool logined = false;

    //获取服务host
    public static string getServerHost()
    {
        string host = "http://sdk.g.uc.cn/";
        // DebugMode switches the requests to the test host.
        if (DebugMode)
        {
            host = "http://sdk.test4.g.uc.cn/";
        }
        return host;

    }

    //获取接口名字
    public static string getServiceUrl()
    {
        string url = "cp/account.verifySession";
        return url;
    }

    //获取超时时间（秒）
    public static int getResponseTimeOut()
    {
        // Seconds; AccessProxy multiplies this by 1000 for the request timeout.
        int time = 5;
        return time;
    }
}
/// <summary>
/// UC Sdk
/// </summary>
public class UCGameSdk
{
    public UCGameSdk()
    {

    }

    public static void GetUCId(string sid)
    {
        // An empty sid sends no request.
        if (string.IsNullOrEmpty(sid))
            return;
        SortedDictionary<string, string> data = new SortedDictionary<string, string>() { { "sid", sid } };
        AccessProxy ap = new AccessProxy();
        string responseJson = ap.doPost(UCConfig.VERIFYSESSION, data);

        LogMgr.Log(string.Format("[响应结果]={0}", responseJson), LogType.Log);

        JsonResponse result = null;
        try
        {
            // A "false" reply from AccessProxy is not valid JSON, so parsing fails, the failure is
            // logged, and result stays null.
            result = LitJson.JsonMapper.ToObject<JsonResponse>(responseJson);
        }
        catch (Exception e)
        {
            LogMgr.Log(string.Format("json反序列化失败{0}", e.Message), LogType.Log);
        }

        if (result != null)
        {
            Debug.Log(string.Format("[id]={0}", result.id));
            Debug.Log(string.Format("[code]={0}", result.state.code));
            Debug.Log(string.Format("[msg]={0}", result.state.msg));

            // Only code 1 with data logs in. UserId becomes accountId@ChannelCode, e.g. "123@X";
            // code -1 and other codes do nothing.
            if (result.state.code == 1 && result.data != null)
            {
                SDKCallback.Token = "UC13456";
                SDKCallback.UserId = string.Format("{0}@{1}", result.data.accountId, SDKCallback.ChannelCode);
                // The login call is skipped when no LoginWindow instance exists.
                if (LoginWindow.Instance == null) return;
                LoginWindow.Instance.Login(SDKCallback.UserId, SDKCallback.Token);

            }
            else if (result.state.code == -1)
            {
                //网络不稳定，请重新登录
            }
        }
    }
}
