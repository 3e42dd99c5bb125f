public enum eTriggerType
{
    //基础触发器
    eTT_None = 0,       //空触发器                
    /// <summary>
    /// Basic triggers are numbered 1 to 22; eTT_None is 0.
    /// </summary>
    eTT_Wave = 1,       //波数检测和切换触发器       |适用于普通场景|
    eTT_Area = 2,       //目标区域检测触发器         |场景无关|
    eTT_Action = 3,     //移动技能等播放触发器       |场景无关|
    eTT_MonsterVP = 4,  //上阵怪物的视野节点点触发器 |适用于普通场景|               
    eTT_PlayerVP = 5,   //主控角色的视野节点触发器   |适用于普通场景|               
    eTT_CameraVP = 6,   //摄像机视野节点触发器       |场景无关|               
    eTT_TouchDoor = 7,  //幻之门接触后触发活动等操作 |适用于套路竞技场|           
    eTT_LeaveDoor = 8,  //幻之门离开后触发活动等操作 |适用于套路竞技场|           
    eTT_SetCamera = 9,  //摄像机角度切换部分的触发   |适用于套路竞技场、普通场景|
    eTT_SignToExit = 10, //标记进入退出触发器       |
    eTT_NaviPoint = 11, //禁止走动点路径不能跨越超过五角星表现AI动作  |适用于套路竞技场|  
    eTT_Stroy = 12,     //剧情表现触发器             |适用于普通场景|
    eTT_ShowParticle = 13,      //指定区域出现粒子特效
    eTT_StarNum = 14,   //五角星数量判断
    eTT_UINum = 15,       //当前击杀数判断
    eTT_TimeScaling = 16,       //触发时间加速效果
    eTT_FreshEnemy=17,          //添加怪物
    eTT_FreshEnd    = 18,          //添加怪物已经刷完

    eTT_GotoNext = 19,     //跳转至下一场景

    eTT_GetAward = 20,//获得奖励
    eTT_Buff=21,//获得buff
    eTT_Victory=22,//评级胜利

    //场景专用触发器
    eTT_EnterScene = 100,               //进入各个场景角色座位并切换场景界面刚开始战斗时刻触发器    |场景无关|
    eTT_StartFighting = 101,            //只能用于等人的过场

    /// <summary>
    /// Finish triggers are spaced by thousands from 1000 upward.
    /// </summary>
    eTT_Finish = 1000,                  //普通场景胜利时触发器                           |适用于普通场景|
    eTT_ArenaFinish = 2000,             //套路竞技场胜利时触发器                         |场景无关|
    eTT_BossTowerFinish=3000,           //BOSS试练胜利时触发器
    eTT_SpiritWorldFinish = 4000,       //上阵角色死亡时触发器                           |适用于普通场景|
    eTT_DarkDoorFinish = 5000,			//幻之门胜利时触发
    eTT_FallenNestFinish = 6000,        //堕天巢胜利时触发
    eTT_GoldenLandFinish = 7000,		//黄金之地胜利时触发
    eTT_FreshEnemyFinish = 8000,		//无尽战场胜利时触发
    eTT_PalladiumFinish = 9000,			//蕾茵古树胜利时触发
    eTT_TrapsFinish = 10000,			//陷阱小屋胜利时触发
    eTT_ExpeditionFinish = 11000,       //猛犸远征胜利时触发
    eTT_StoryFinish = 12000,            //剧情关胜利时触发
    /// <summary>
    /// 14000 is skipped, so eTT_Capacity is 15000.
    /// </summary>
    eTT_RobFinish = 13000,				//洗劫商船胜利时触发
    eTT_Capacity=15000,             //容量
    eTT_MagicEctype=16000,          //魔环
    eTT_CityFinish=17000,              //主城英雄的试炼
    eTT_WorldBoss= 18000,               //世界BOSS胜利时触发
    eTT_GuildBoss= 19000,		        //军团BOSS胜利时触发
    eTT_GuildExplore = 20000,		    //军团探索胜利时触发
    eTT_SkyCity = 21000,                //天空城胜利时触发
    eTT_PvPFinish = 22000,              //PVP胜利时触发
    /// <summary>
    /// eTT_GradeBoss at 23000 is currently the highest trigger value.
    /// </summary>
    eTT_GradeBoss = 23000,//评级boss
}
