/// <summary>
/// 渠道SDK类型: SDKManager.InitSDKType 把平台传来的数字转成此值, 0 或越界为无SDK.
/// </summary>
public enum ESDKType
{
    ESDK_None = 0,   //无SDK
    ESDK_1SDK,
    ESDK_UCSDK,      //UCGameSdk
    ESDK_TMSDK,      //QQ/微信登录
    ESDK_PPSDK,
    ESDK_KYSDK,
    ESDK_ALLSDK,
}
