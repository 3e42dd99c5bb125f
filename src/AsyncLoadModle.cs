/// <summary>
/// 选角界面的模型加载: 带上角色序号(m_btIndex)和左右手标记, 回调里据此找到对应角色
/// </summary>
public class AsyncLoadModle : AsyncLoadGameObject
{
    public byte m_btIndex;
    public bool bIsLeft;

    /// <summary>
    /// The texture ID is stored on the base loader; bIsLeft is not set here and keeps its default
    /// of false.
    /// </summary>
    public AsyncLoadModle(string Name, AsyncLoadGameObject.LoadDoneCallBack callbkFunc, byte index, ushort textureID)
        : base(Name, callbkFunc)
    {
        m_btIndex = index;
        usTextureID = textureID;
    }
}
