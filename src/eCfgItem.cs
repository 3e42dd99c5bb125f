using System;

public enum eCfgItem
{
    /// <summary>
    /// Column order of the item table; inserting a line shifts every later column.
    /// </summary>
    ItemID = 0, 
    PictureID, 			  // 图片ID
    ModleID,			//模型ID
    Name,				//名字
    Type,				//物品类别
    Quality,			//品质
    Level,				//物品等级
    EnableHeroID,		//兼容英雄ID
    HoleNum,			//包含可产的孔数
    SkillID,			//包含技能
    GetGold,			//获取的金币数
    GetItem,			//获取的物品ID
    SellGold,			//出售价格
    /// <summary>
    /// Measured in hours.
    /// </summary>
    ReduceHours,		//缩短时间(单位小时)
    GetActivityValue,   //活跃值
    GiftID,				//物品包含礼包ID
    Introduction,		//简介
    ComposeGold,		//材料合成所需金币		
    ComposeGem,			//材料合成所需钻石
    ComposeLevel,		//材料合成所需英雄等级
    ComposeAnima,		//材料合成所需英雄活力		
    ComposeMaterial,	//材料合成所需材料		
    ComposeResult,		//可合成的物品ID
    /// <summary>
    /// Selects what using the item does.
    /// </summary>
    FuncType,			//功能类型(物品功能，如：经验类/药水/药方/精炼石/星星)
    SaveType,			//存储类别
}
