using UnityEngine;

/// <summary>
/// These are const, so each value is compiled into every place that reads it.
/// </summary>
public class CrashMasterHelperConfig{
    //注意: 创建应用时所生成的AppID和AppKey是测试应用的应用信息, 在提测或发布之前请务必选择"应用列表"下的应用, 点击进入应用后复制该应用的AppID和appKey，否则影响正式的发布数据!

	// 必须进行修改，设置为注册后得到的appKey
	public const string appKey = "YOUR_APP_KEY";

	// 非必须修改， 可用来标识app安装的渠道版本， 不需要更改，
	public const string appChannel = "CrashMasterUnityiOS";
		
	// 非必须修改， 可用来标识app的登录用户, 不需要更改，
	public const string userInfo = "NA";
}
