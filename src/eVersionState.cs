// eVersionState用来描述eUIVersion所处的状态

public enum eVersionState
{
    /// <summary>
    /// Values run 0 to 7 in declaration order; eVS_Max stays last as the count.
    /// </summary>
    eVS_First = 0,         //退出游戏            
    eVS_LoadInfo,         //读取Version.Info
    eVS_LoadResource,    //释放初始资源
    eVS_Down,           //下载Version.Info和data.unity3d
    eVS_Detection,     //安装data.unity3d
    eVS_Configuration,    //加载Version.Info
    eVS_Overdue,           //版本过期
    eVS_Max
}
