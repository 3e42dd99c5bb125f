/// <summary>
/// Four welfare keys numbered 0 to 3: type, title, content, icon.
/// </summary>
public enum eWelfare
{
    eType=0,
    eTitle,
    eContent,
    eIcon,
}
