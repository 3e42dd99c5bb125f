/// <summary>
/// 界面通知: 窗口把 NoftUI 挂到 EventHandler 上, 数据变化时 NotfyUI 把参数(第一个为事件名)发给所有挂上的窗口
/// </summary>
public class EventManage
{
    public static EventManage Instance { get { return Single<EventManage>.Instance; } }

    public delegate void UIHandler(params object[] args);

    public event UIHandler EventHandler;

    public void NotfyUI(params object[] args)
    {
        if (EventHandler != null)
        {
            EventHandler(args);
        }
    }
}
