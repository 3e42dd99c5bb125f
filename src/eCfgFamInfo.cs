public enum eCfgFamInfo
{
    /// <summary>
    /// Column order of the farm table.
    /// </summary>
    FamNumber = 0,		//收获编号			
    SceneID,			//场景ID	
    OpenGrade,			//等级开放	
    OpenVip,	        //VIP等级开放	
    /// <summary>
    /// Gold and experience columns for 1, 4 and 8 harvests, in that order.
    /// </summary>
    GoldOneGet,		    //1次金币数量
    GoldFourGet,	    //4次金币数量
    GoldEightGet,		//8次金币数量
    ExperienceOneGet,	//1次经验
    ExperienceFourGet,	//4次经验
    ExperienceEightGet,	//8次经验
    Reward,	            //奖励物品
	ExpPillID,         //对应药水
}
