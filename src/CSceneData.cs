using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景配置 (SceneCfg.xml 一行): 由 GameConfig.LoadSceneDataInfo 读入, 战斗前 type/uiFightTime 由服务器消息改写.
/// 模型ID小于1000的是城镇 (有复活点, NPC, 地图图片), 其余是战斗场景 (区域, 事件, 波次).
/// </summary>
public class CSceneData
{
    public ushort usID;
    public ushort usModelId;
    /// <summary>
    /// 场景类型 (副本类型 eCampaignType 的值), 进入战斗时由服务器消息设置
    /// </summary>
    public byte type;
    public string soundName;
    public bool bVictory;
    public bool IsFall;
    public ushort usStartSoundID;
    public ushort usDoorSoundID;
    public ushort usSignSoundID;
    public List<ushort> RoadMarkList;
    /// <summary>
    /// 战斗限时 (秒), 由服务器消息设置
    /// </summary>
    public uint uiFightTime;
    /// <summary>
    /// 关卡金币, 从章节界面的关卡数据带入
    /// </summary>
    public uint uiEctypeGold;

    // 城镇
    public Vector3 vRstartPoint;
    public Dictionary<uint, CNPC> NPCList = new Dictionary<uint, CNPC>();
    public List<string> EctypeMapNameList;

    // 战斗场景
    public List<CArea> AreaList = new List<CArea>();

    /// <summary>
    /// 城镇场景: 模型ID小于1000
    /// </summary>
    public bool bIsCity
    {
        get
        {
            return usModelId < 1000;
        }
    }

    /// <summary>
    /// 所有区域所有波次的怪物总数
    /// </summary>
    public int TotalMonsterCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < AreaList.Count; i++)
            {
                for (int j = 0; j < AreaList[i].WaveList.Count; j++)
                {
                    count += AreaList[i].WaveList[j].MonsterList.Count;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// 进城要加载的资源数: 地图图片, 主角, NPC 各算一个
    /// </summary>
    public int GetCityResultCount()
    {
        int count = 1;
        if (EctypeMapNameList != null)
        {
            count += EctypeMapNameList.Count;
        }
        count += NPCList.Count;
        return count;
    }
}
