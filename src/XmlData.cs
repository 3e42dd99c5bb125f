/// <summary>
/// 数据表常量
/// </summary>
public static class XmlData
{
    public static class MusicData
    {
        /// <summary>
        /// 界面音效序号(MusicTag.button 组), 与 MusicID 同一张表
        /// </summary>
        public enum indexes
        {
            click_button = 0,
            Close = 1,
        }
    }
}
