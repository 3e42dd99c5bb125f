/// <summary>
/// 加载界面的提示 (LoadingTips.xml 一行): 由 GameConfig.LoadLoadingTips 读入.
/// </summary>
public class CLoadingTips
{
    public uint uiTipID;
    public string Text;
    public string Pic;
}
