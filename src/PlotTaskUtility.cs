/// <summary>
/// 剧情任务: 读剧情任务表(PlotTask.txt)和剧情章节表(PlotMap.txt), 按账号当前剧情任务给出任务状态
/// </summary>
public class PlotTaskUtility
{
    public void LoadPlotTaskConfig(string WwwContext)
    {
        // Both loaders read tab-separated text through CSVReader and add each row to a GameConfig
        // dictionary. Dictionary.Add throws on a repeated ID, so IDs in each table must be unique.
        CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
        while (csvReader.Next)
        {
            CPlotTastInfo info = new CPlotTastInfo();
            info.usID = csvReader[(int)ePlotTask.usID].asUShort();
            info.usNextID = csvReader[(int)ePlotTask.usNextID].asUShort();
            info.btLevel = csvReader[(int)ePlotTask.btLevel].asByte();
            info.strName = csvReader[(int)ePlotTask.strName].asString();
            info.usAcceptNPC = csvReader[(int)ePlotTask.usAcceptNPC].asUShort();
            info.strAcceptContent = csvReader[(int)ePlotTask.strAcceptContent].asString();
            info.usSubmitNPC = csvReader[(int)ePlotTask.usSubmitNPC].asUShort();
            info.strSubmitContent = csvReader[(int)ePlotTask.strSubmitContent].asString();
            info.btType = csvReader[(int)ePlotTask.btType].asByte();
            info.uiParam1 = csvReader[(int)ePlotTask.uiParam1].asUInt();
            info.uiParam2 = csvReader[(int)ePlotTask.uiParam2].asUInt();
            info.btChapter = csvReader[(int)ePlotTask.btChapter].asByte();
            info.uiExp = csvReader[(int)ePlotTask.uiExp].asUInt();
            // The coin and item columns are parsed as lists split on '|', with '=' between key and
            // value.
            info.CoinDic = csvReader[(int)ePlotTask.CoinDic].asCoin_UintDic('|', '=');
            info.ItemDic = csvReader[(int)ePlotTask.ItemDic].asUShort_UShortDic('|', '=');
            // 追踪列 "章节|星数", 不追踪的任务不是两段
            string[] track = csvReader[(int)ePlotTask.track].asString().Split('|');
            if (track.Length == 2)
            {
                // byte.Parse throws on a non-numeric part or a value above 255. Rows whose track
                // column does not split into exactly two parts leave btTraceChapterID and
                // btStarNum at their defaults.
                info.btTraceChapterID = byte.Parse(track[0]);
                info.btStarNum = byte.Parse(track[1]);
            }
            Single<GameConfig>.Instance.m_PlotTaskDic.Add(info.usID, info);
        }
    }

    public void LoadPlotChapterConfig(string WwwContext)
    {
        CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
        while (csvReader.Next)
        {
            CPlotChapterInfo info = new CPlotChapterInfo();
            info.btID = csvReader[(int)ePlotChapter.btID].asByte();
            info.strName = csvReader[(int)ePlotChapter.strName].asString();
            info.btTaskNum = csvReader[(int)ePlotChapter.btTaskNum].asByte();
            info.usLastTaskID = csvReader[(int)ePlotChapter.usLastTaskID].asUShort();
            info.usItemID = csvReader[(int)ePlotChapter.usItemID].asUShort();
            info.strDes = csvReader[(int)ePlotChapter.strDes].asString();
            Single<GameConfig>.Instance.m_PlotChapterDic.Add(info.btID, info);
        }
    }

    /// <summary>
    /// 任务状态: 当前剧情任务为 accecp; 沿 usNextID 链在当前任务之前(当前为 0 即链已走完)为 complete; 其余为 unaccept
    /// </summary>
    public ePlotState GetPlotState(ushort taskId)
    {
        ushort curID = Single<CAccountData>.Instance.m_CurrentPlotTaskID;
        if (taskId == curID)
        {
            return ePlotState.accecp;
        }
        // Example: with the chain 101→102→103 and current task 103, asking for 101 steps to 102,
        // then to 103, and returns complete. Asking for 103 returns accecp. Asking for a task
        // after 103 reaches 0 or a missing ID and returns unaccept.
        ushort id = taskId;
        // 链长不超过任务数, 防止表中成环时死循环
        for (int i = 0; i < Single<GameConfig>.Instance.m_PlotTaskDic.Count; i++)
        {
            CPlotTastInfo info;
            if (!Single<GameConfig>.Instance.m_PlotTaskDic.TryGetValue(id, out info))
            {
                // An ID absent from the task table ends the walk, and the result is unaccept.
                break;
            }
            id = info.usNextID;
            // This test comes before the zero test, so when the current ID is 0, every task on the
            // chain before its end (usNextID 0) counts as complete.
            if (id == curID)
            {
                return ePlotState.complete;
            }
            if (id == 0)
            {
                break;
            }
        }
        return ePlotState.unaccept;
    }
}
