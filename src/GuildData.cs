/// <summary>
/// Three GuildInfoItemData subclasses; each constructor only sets BtnName to its own localized
/// equipment button caption.
/// </summary>
public class FuncAdvance : GuildInfoItemData
{
    public FuncAdvance()
    {
        BtnName = Language.Get(10932);
    }
}

public class FuncIntensify : GuildInfoItemData
{
    public FuncIntensify()
    {
        BtnName = Language.Get(10409);
    }
}

public class FuncAutoIntensify : GuildInfoItemData
{
    public FuncAutoIntensify()
    {
        BtnName = Language.Get(10410);
    }
}
