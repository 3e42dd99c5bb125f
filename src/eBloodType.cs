//血统种类区分
public enum eBloodType
{
    /// <summary>
    /// none = 0 is the default for an unset field.
    /// </summary>
    none = 0, //无类型
    titan, //泰坦血脉
    demon, //恶魔血脉
    gods, //众神血脉
}
