/*
 * Holds a title, type, count, buy and share flags, buy-count type, open days, a description and a
 * difficulty list.
 */
using System.Collections.Generic;

public struct SDifficultEctypeInfo
{
    public string strTitle;
    public byte   btType;
    public ushort usCount;
    public bool   bCanBuy;
    public bool   bShare;
    public byte   btBuyCountType;
    public List<byte> OpenDaysList;
    public string Desc;
    public List<sDiffuse> DifficultList;
}
