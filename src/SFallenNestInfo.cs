/*
 * Describes one nest scene: texts, scene type, level, player count and diffuse list.
 */
using System.Collections.Generic;

public struct SFallenNestInfo
{
    public string title;
    public string text;
    public byte   btSceneType;
    public byte   btLevel;
    public ushort ScenePayerCount;  //副本人数
    public List<sDiffuse> NestDiffuseList;
}
