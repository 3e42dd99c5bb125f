/// <summary>
/// 剧情章节 (PlotMap.txt 一行, 列见 ePlotChapter): 由 PlotTaskUtility.LoadPlotChapterConfig 读入 GameConfig.m_PlotChapterDic.
/// </summary>
public class CPlotChapterInfo
{
    public byte btID;
    public string strName;
    public byte btTaskNum;
    public ushort usLastTaskID;
    public ushort usItemID;
    public string strDes;
}
