/// <summary>
/// 单例: 每个 T 一个实例, 第一次取 Instance 时创建
/// </summary>
public class Single<T> where T : class, new()
{
    private static T m_instance;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new T();
            }
            return m_instance;
        }
    }
}
