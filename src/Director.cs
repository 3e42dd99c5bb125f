/*
 * Works on any BackBase: ItemStor just sorts it, and ItemCount runs an action only when the back
 * still has room.
 */
using System;

/// <summary>
/// 背包指挥: 整理背包顺序, 或在背包未满时执行操作(满了提示数量)
/// </summary>
public class Director
{
    public void ItemStor(BackBase builder)
    {
        builder.Sort();
    }

    public void ItemCount(BackBase builder, Action action)
    {
        // Full means Count is at or above MaxCount, e.g. 50 of 50; the message is formatted with
        // both numbers.
        if (builder.Count >= builder.MaxCount)
        {
            MGUtility.Message(string.Format(Language.Get("11011"), builder.Count, builder.MaxCount));
            return;
        }
        if (action != null)
        {
            action();
        }
    }
}
