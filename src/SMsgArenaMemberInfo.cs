/*
 * Reads one arena member from a message in a fixed field order: first the scalar fields, then the
 * skill list into a new list, then exactly GameGlobal.EquipMax equipment records, each read by
 * SMsgEquipData.
 */
using System.Collections.Generic;

/// <summary>
/// 竞技场/远征成员: 英雄、等级、名字、战斗力、外观、技能和装备, 读成一个 CArenaMember.
/// </summary>
public class SMsgArenaMemberInfo
{
    public CArenaMember ArenaMember = new CArenaMember();

    public SMsgArenaMemberInfo(CMsg Msg)
    {
        Msg.Deserialize(ref ArenaMember.usHeroID).Deserialize(ref ArenaMember.ucLevel).Deserialize(ref ArenaMember.PlayerName).Deserialize(ref ArenaMember.uiCombatValue)
            .Deserialize(ref ArenaMember.usWeaponID).Deserialize(ref ArenaMember.usFashionID).Deserialize(ref ArenaMember.usWingsID).Deserialize(ref ArenaMember.usGodID)
            .Deserialize(ref ArenaMember.usContractCardID).Deserialize(ref ArenaMember.btMagicArrayID);
        ArenaMember.skillList = new List<ushort>();
        Msg.Deserialize(ref ArenaMember.skillList);
        ArenaMember.m_EquipArray = new CEquipData[GameGlobal.EquipMax];
        for (int i = 0; i < ArenaMember.m_EquipArray.Length; i++)
        {
            // Each record is read from the current message position, so the count must match what
            // the message holds.
            ArenaMember.m_EquipArray[i] = new SMsgEquipData(Msg).data;
        }
    }
}
