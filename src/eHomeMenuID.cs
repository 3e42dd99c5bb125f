/// <summary>
/// 回到主界面时要打开的菜单(CUIManager.OpenHomeMenuID); HomeWindow 用 7 打开关卡(战斗)界面.
/// </summary>
public enum eHomeMenuID
{
    eHMID_Dungeon = 7,
}
