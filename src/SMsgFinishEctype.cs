/// <summary>
/// 副本胜利的结算块: 场景、评价、章节星级、活力、战斗力、英雄和等级.
/// </summary>
public class SMsgFinishEctype
{
    public ushort usSceneID;
    public uint uiEvaluate;
    public byte ucChapterID;
    public uint ucStarFlag;
    public ushort usActivityValue;
    public uint uiBattleValue;
    public ushort usHeroId;
    public byte btLevel;

    public SMsgFinishEctype(CMsg Msg)
    {
        // Reads each field in declaration order, which must match the layout the server writes.
        // The read goes from scene ID through battle value and hero, and ends with the level.
        Msg.Deserialize(ref usSceneID).Deserialize(ref uiEvaluate).Deserialize(ref ucChapterID).Deserialize(ref ucStarFlag)
            .Deserialize(ref usActivityValue).Deserialize(ref uiBattleValue).Deserialize(ref usHeroId).Deserialize(ref btLevel);
    }
}
