/// <summary>
/// 标记由服务器消息(S2C)读出的数据类; 读取方法各自按消息布局定义(Deserialize(CMsg ...)).
/// </summary>
public interface IS2C
{
}
