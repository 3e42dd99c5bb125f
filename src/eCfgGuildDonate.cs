public enum eCfgGuildDonate
{
   /// <summary>
   /// Column order of the guild donation table.
   /// </summary>
   DonateType = 0,                 //捐献档次
   TypeName,                       //名字
   Liveness,                       //增加活跃度
   PrivateContribution,            //获得军团个人贡献值
   PublicContribution,             //增加军团公共贡献值
   GoldCost,                       //消费金钱
   GemCost,                        //消费钻石
}
