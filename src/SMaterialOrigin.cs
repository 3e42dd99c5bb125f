/*
 * Records where one material item comes from as separate lists of layer names, UI types, map
 * positions and picture names, plus one list of shop tab types for each entry.
 */
using System.Collections.Generic;
using UnityEngine;

public struct SMaterialOrigin
{
    public ushort usItemID;             //材料ID
    public List<string> nameList;       //层名称 索引为原始坐标
    public List<byte> UIList;           //UIDlg类型
    public List<Vector2> mapList;       //大世界地图位置
    public List<string> picNameList;    //Pic表名
    public List<List<ushort>> ShopTypeList; //商店切页类型
}
