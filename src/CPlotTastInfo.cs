using System.Collections.Generic;

/// <summary>
/// 剧情任务 (PlotTask.txt 一行, 列见 ePlotTask): 由 PlotTaskUtility.LoadPlotTaskConfig 读入 GameConfig.m_PlotTaskDic.
/// track 列 "章节|星数" 给出任务指向的章节和关卡 (每个地图点 3 星).
/// </summary>
public class CPlotTastInfo
{
    public ushort usID;
    public ushort usNextID;
    public byte btLevel;
    public string strName;
    public ushort usAcceptNPC;
    public string strAcceptContent;
    public ushort usSubmitNPC;
    public string strSubmitContent;
    /// <summary>
    /// 任务类型 (ePlotType)
    /// </summary>
    public byte btType;
    public uint uiParam1;
    public uint uiParam2;
    public byte btChapter;
    public uint uiExp;
    public Dictionary<CAccountData.eCoinType, uint> CoinDic;
    public Dictionary<ushort, ushort> ItemDic;
    public byte btTraceChapterID;
    public byte btStarNum;
}
