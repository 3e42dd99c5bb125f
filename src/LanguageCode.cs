/// <summary>
/// 语言类型, 名字即语言文件后缀 (Hint{0}.txt, IConManager{0}.unity3d) 与存档中 GameGlobal.LanguagKey 的值
/// </summary>
public enum LanguageCode
{
    ZH = 0,     //中文
    EN,         //英文
}
