/*
 * Describes one portal scene: texts, picture, scene type, level, player count, a diffuse list and
 * the days it opens.
 */
using System.Collections.Generic;

public struct SDarkPortal
{
    public string title;
    public string text;
    public byte   btSceneType;
    public string pictureId;
    public byte   btLevel;
    public ushort ScenePayerCount;  //副本人数
    public List<sDiffuse> DarkPortalDiffuseList;
    public List<byte>     OpenDaysList;
}
