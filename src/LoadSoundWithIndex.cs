/// <summary>
/// 选角界面的职业语音加载: 带上角色序号(m_btIndex), 回调里据此找到对应角色
/// </summary>
public class LoadSoundWithIndex : AsyncLoadSound
{
    public byte m_btIndex;

    /// <summary>
    /// Passes the name and callback to the base loader and keeps the index for the callback to
    /// read.
    /// </summary>
    public LoadSoundWithIndex(string Name, AsyncLoadSound.LoadDoneCallBack callbkFunc, byte index)
        : base(Name, callbkFunc)
    {
        m_btIndex = index;
    }
}
