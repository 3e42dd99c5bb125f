/*
 * Holds one fighter's snapshot for the PvP and expedition modes and turns it into combat
 * attributes. Both setters get a fresh map from GetAttributeMap. That map starts from the member's
 * own base attributes, or from the hero table's when those are null, and then adds the attributes
 * of every worn equipment piece. The expedition variant also multiplies each value by power before
 * setting it.
 */
using System.Collections.Generic;

/// <summary>
/// 竞技场、掠夺、远征、城主等玩法中的一个角色（对手、好友或剧情中的玩家自己）：英雄、外观、技能和装备。
/// </summary>
public class CArenaMember
{
    public uint uiPlayerID;
    public string PlayerName;
    public uint index;                  //排名
    public ushort usHeroID;
    public byte ucLevel;
    public uint uiCombatValue;          //战斗力
    public ushort usWeaponID;           //武器时装ID
    public ushort usFashionID;          //衣服时装ID
    public ushort usWingsID;
    public ushort usGodID;              //神器ID
    public ushort usContractCardID;     //契约卡ID
    public byte ucCardLv;               //契约卡等级
    public byte btMagicArrayID;
    public bool firstEnter;             //第一次进入（PVP 出生点不镜像）
    public List<ushort> skillList;
    /// <summary>
    /// 各装备位 (GameGlobal.EquipMax 个): 剧情中的玩家 (CSceneManager.SetStoryPlayerInfo) 逐位填入.
    /// </summary>
    public CEquipData[] m_EquipArray = new CEquipData[GameGlobal.EquipMax];
    /// <summary>
    /// 基础属性，为 null 时取英雄表中该英雄的属性。
    /// </summary>
    public Dictionary<eAttribute, float> AtrributeMap;

    /// <summary>
    /// 把基础属性加上身上装备的属性设给战斗角色。
    /// </summary>
    public void SetArenaAttribute(CFighter P)
    {
        foreach (KeyValuePair<eAttribute, float> pair in GetAttributeMap())
        {
            P.SetAttribute(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// 远征敌人：属性按关卡的战力系数 power 放大后设给战斗角色；reward 为奖励系数，不影响属性。
    /// </summary>
    public void SetExpeditionEnemyAttribute(CFighter P, float power, float reward)
    {
        foreach (KeyValuePair<eAttribute, float> pair in GetAttributeMap())
        {
            // For example, a value of 200 with power 1.5 sets 300.
            P.SetAttribute(pair.Key, pair.Value * power);
        }
    }

    private Dictionary<eAttribute, float> GetAttributeMap()
    {
        Dictionary<eAttribute, float> attrDic;
        if (AtrributeMap != null)
        {
            // Copied so that adding equipment never changes AtrributeMap or the hero table's
            // shared map.
            attrDic = new Dictionary<eAttribute, float>(AtrributeMap);
        }
        else
        {
            attrDic = new Dictionary<eAttribute, float>(Single<GameConfig>.Instance.GetHeroInfo(usHeroID).AttributesMap);
        }
        for (int i = 0; i < m_EquipArray.Length; i++)
        {
            // A slot whose item ID is 0 is empty and adds nothing.
            if (m_EquipArray[i].usEquipID == 0)
            {
                continue;
            }
            foreach (KeyValuePair<eAttribute, float> pair in Single<EquipFunc>.Instance.GetAllAttr(m_EquipArray[i]))
            {
                // Existing keys are summed and new keys are added; for example, base Attack 100
                // plus equipment values of 20 and 15 gives 135.
                if (attrDic.ContainsKey(pair.Key))
                {
                    attrDic[pair.Key] += pair.Value;
                }
                else
                {
                    attrDic.Add(pair.Key, pair.Value);
                }
            }
        }
        return attrDic;
    }
}
