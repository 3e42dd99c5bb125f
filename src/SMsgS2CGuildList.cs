/*
 * Holds a guild list page filled in by other code. GuildList starts empty, never null.
 */
using System.Collections.Generic;

/// <summary>
/// 公会列表的一页和公会总数.
/// </summary>
public class SMsgS2CGuildList
{
    public ushort usTotal;
    public List<CGuildInfo> GuildList = new List<CGuildInfo>();
}
