/// <summary>
/// Lazily created singleton for chapter window data: it holds the current chapter ID and a
/// CanCatdExp value, reads chapter config and localized names through GameConfig, and handles the
/// close button by playing a sound and refreshing the base window. GetChapterName assumes the
/// config lookup returns an entry for the ID.
/// </summary>
public class ChapterWindowDataManage
{
    private int _chapterID;
    public int ChapterID
    {
        get
        {
            return _chapterID;
        }
        set
        {
            // Assigning the current ID again returns early, so listeners get the UpdateChapter
            // notice only when the chapter really changes.
            if (_chapterID == value)
                return;
            _chapterID = value;
            EventManage.Instance.NotfyUI("UpdateChapter");
        }
    }
    private static ChapterWindowDataManage instance = null;
    public static ChapterWindowDataManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChapterWindowDataManage();
            }
            return instance;
        }
    }
    private ushort _canCatdExp;
    public ushort CanCatdExp
    {
        get
        {
            return _canCatdExp;
        }
        set
        {
            _canCatdExp = value;
        }
    }
    public CChapterInfo GetChapterData(int chapterID)
    {
        CChapterInfo cia = Single<GameConfig>.Instance.GetChapterInfo(chapterID);
        return cia;
    }
    public string GetChapterName(int chapterID)
    {
        CChapterInfo cia = Single<GameConfig>.Instance.GetChapterInfo(chapterID);
        return StringX.GetStringX(cia.name);
    }
    public void OnClickCloseBtn()
    {
        LevelMusicManager.instance.PlayMusic(1, false, MusicTag.button);
        Single<CUIManager>.Instance.refreshBaseWindow();
    }
}
