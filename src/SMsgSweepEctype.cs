/// <summary>
/// 扫荡的汇总块: 场景、消耗的道具、活力、战斗力、英雄和等级.
/// </summary>
public class SMsgSweepEctype
{
    public ushort usSceneID;
    public ushort usNeedItemID;
    public ushort usActivityValue;
    public uint uiBattleValue;
    public ushort usHeroId;
    public byte btLevel;

    public SMsgSweepEctype(CMsg Msg)
    {
        // Reads scene, consumed item, energy, battle value, hero and level in that order. This
        // layout differs from the victory block, which has no item field.
        Msg.Deserialize(ref usSceneID).Deserialize(ref usNeedItemID).Deserialize(ref usActivityValue).Deserialize(ref uiBattleValue)
            .Deserialize(ref usHeroId).Deserialize(ref btLevel);
    }
}
