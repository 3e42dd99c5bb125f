/// <summary>
/// Values count down from 62 to 52 as members go on; each is explicit, so order does not set them.
/// </summary>
public enum eGuide
{
	eEF_Scene10001 = 62 , //<<战士推主角
	eEF_Scene10003 = 61 , //场景10003 选择副本
	eEF_Scene10004 = 60 , //场景10004 装备宝箱
	eEF_Scene10005_Skill = 59,//指导技能
	eEF_Scene_Trans = 58,//变身指导
	eEF_Pet2 = 57,//获得精灵
	eEF_Pet5 = 56,//点击精灵
	eEF_Pet6 = 55,//出战精灵
	eEF_PetSkill5 = 54,//精灵技能5
	eEF_PetSkill6 = 53,//精灵技能6
	eEF_Tree = 52,//世界树指导
}
