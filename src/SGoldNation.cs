/*
 * Describes one scene: texts, scene type, level, player count, an IsCanBuy flag and a diffuse
 * list.
 */
using System.Collections.Generic;

public struct SGoldNation
{
    public string title;
    public string text;
    public byte   btSceneType;
    public byte   btLevel;
    public ushort ScenePayerCount;  //副本人数
    public bool IsCanBuy;
    public List<sDiffuse> GoldNationDiffuseList;
}
