// 血统结构
public enum eBlood
{
    /// <summary>
    /// Column order of the bloodline table.
    /// </summary>
    eBloodType = 0, //血统type
    eBloodName, //血统名
    ePointIndex, //点位索引
    ePointLevel, //点位等级
    ePointName, //点位名字
    ePointAttribute, //点位属性
    eMaterialsID, //材料Id
    eMaterialsNum, //材料数量
    eIsLastPoint, //是否是终点
    ePointDesc, //点位描述
    eMaxLevel, //血统点位最高可达等级
    ePointPos, //开放的前置点
};
