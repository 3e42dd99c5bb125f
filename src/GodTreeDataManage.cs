/*
 * Keeps god tree exp values per tree level, plus reward and plunder item counts, in a lazily
 * created singleton. GodTree seeds the current level with SetExpData and reads it back through
 * GetItemData when an "Exp" event arrives. AddExp adds to the stored value for a level and
 * replaces the entry with a new GodTreeDataInfo.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The constructor sets only ID and Exp; ModelID keeps its default of 0.
/// </summary>
public class GodTreeDataInfo
{
    public GodTreeDataInfo( ushort k, ushort exp )
    {
        this.ID = k;
        this.Exp = exp;
    }
    GodTreeData data;
    public ushort ID { get; set; }
    public ushort Exp { get; set; }
    public ushort ModelID { get; set; }
}

public class GodTreeDataManage
{

    private static GodTreeDataManage instance = null;

    public static GodTreeDataManage Instance
    {
        get {
            if (instance == null)
            {
                instance = new GodTreeDataManage();
            }

            return instance;
        }
    }

    private Dictionary<int, GodTreeDataInfo> _itemList = new Dictionary<int, GodTreeDataInfo>();
    public ushort _RefreshTimeCount = 0;

    public ushort _freeCount = 5;
    public byte _diamondCount = 1;

    public Dictionary<ushort, ushort> _awardItemDic = new Dictionary<ushort, ushort>();
    public Dictionary<ushort, ushort> _robItemDic = new Dictionary<ushort, ushort>();

    public GodTreeDataManage() { }

    public void AddExp( ushort k, ushort exp )
    {
        GodTreeDataInfo oldinfo = this.GetItemData( k );
        // A missing level starts from the given exp. An existing level adds to it, so 40 + 25
        // stores 65; the ushort cast wraps sums above 65535.
        ushort curexp = oldinfo == null ? exp : (ushort)( oldinfo.Exp + exp );
        this.UpdateExp( k, curexp );
	}
    public void UpdateExp( ushort k, ushort exp )
    {
        if ( exp < 0 ) {
            _itemList.Remove(k);
        }
        else {
            _itemList[k] = new GodTreeDataInfo( k, exp );
        }
    }

    /// <summary>
    /// Returns null when nothing is stored for level k.
    /// </summary>
    public GodTreeDataInfo GetItemData( ushort k )
    {
        GodTreeDataInfo data = null;
        _itemList.TryGetValue( k, out data );
        return data;
    }
    public void SetExpData(ushort k, ushort exp)
    {
        this._itemList[k] = new GodTreeDataInfo(k, exp);
    }

    /// <summary>
    /// The first count stored for an ID is kept; later calls with the same ID are ignored.
    /// AddAwardItem follows the same rule.
    /// </summary>
    public void AddRobItem( ushort ID, ushort count )
    {
        if( !_robItemDic.ContainsKey( ID ) ) {
            _robItemDic.Add( ID, count );
        }
    }

    public void AddAwardItem( ushort ID, ushort count )
    {
        if( !_awardItemDic.ContainsKey( ID ) ) {
            _awardItemDic.Add( ID, count );
        }
    }
    

}
