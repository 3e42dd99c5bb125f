/// <summary>
/// enum LockType 与 Lock类型.txt内容一致，如果txt中删除了type，这里不用更改。
/// </summary>
public enum LockType
{
	/// <summary>
	/// Values are the type ids in the lock table, so never renumber an entry; add new ones with the
	/// next free value.
	/// </summary>
	Battle = 0,	//战斗
	Arena = 1,	//竞技场
	Chanllge = 2,	//挑战	//道具章节
	Abyss = 3,	//绝渊战场
	Explore = 4,	//探索
	FindTreasure = 5,	//打宝
	BlackDoor = 6,	//黑暗之门
	Nest = 7,	//堕神巢穴
	Skill = 8,	//技能
	Bag = 9,	//背包
	Pet = 10,	//宠物
	Task = 11,	//任务
	Friend = 12,	//好友
	Mail = 13,	//邮件
	OpenSeverGift = 14,	//开服礼包
	FirstGift = 15,	//首冲
	FashionWindow = 16,	//时装橱窗
	Goodthing = 17,	//好物推荐
	NormalShop = 18,	//普通商店
	DearShop = 19,	//珍稀商店
	FashionLevel = 20,	//时装强化
	FashionMagic = 21,	//时装魔改
	Ranking = 22,	//排行榜
	LastDayBattle = 23,	//末日决战
	/// <summary>
	/// Values are explicit, so moving a line does not change its id, but two entries with the same
	/// number would give the same unlock.
	/// </summary>
	Guild = 24,	//军团
	MagicEquip = 25,	//魔装
	RuneGroove = 26,	//符文凹槽
	LimitLottery = 27,	//全民抽奖
	expedition = 28, //英雄远征
	SevenLogin = 29,	//7日登陆

	Book = 30,	//炼金屋
	Artifact = 31, //神器
	GodLocality = 32, //神域
	Capacity = 33, //精炼
	GoldLand = 34, //黄金国度
	LimitActive = 35, //限时活动
	MagicArray = 36, //魔灵
	Wing = 37, //神羽
	skyCity = 38, //天空之城
	Forge = 39,	//铸造
	MorePayWay = 40, //更多充值
	GiftCodeAndroid = 41, //android礼包码
	FacebookAndroid = 42, //android facebook验证
	Contract = 43, //特权关卡
	GrowthFund = 44,	//成长基金
	PayCardAndroid = 45, //android充值卡
	GiftCodeIOS = 46, //ios礼包码
	FacebookIOS = 47, //ios facebook验证
	PayCardIOS = 48, //ios充值卡
    /// <summary>
    /// The last two entries keep explicit numbers like the rest, so a new entry needs 51, not a
    /// reused id.
    /// </summary>
    WebPay = 49, //全平台充值
    VIP = 50, //VIP和特权
};
