/// <summary>
/// 背包物品的分类(物品表 btType); 与 eEquip 同一取值空间, 相同的类型取相同的值.
/// </summary>
public enum eItemType
{
    /// <summary>
    /// These four and Money take their values from eEquip, so changing an eEquip constant changes
    /// the matching item type too.
    /// </summary>
    INLAY = (int)eEquip.eEquip_EnchantBead,  //镶嵌(附魔珠)
    DEBRIS = (int)eEquip.eEquip_Debris,      //碎片
    PET_FODDCER = (int)eEquip.eEquip_PetExpItem1, //宠物口粮
    GEMSTONE = (int)eEquip.eEquip_Diamond,   //宝石
    /// <summary>
    /// If a borrowed eEquip value equals one of these plain numbers, the two names become aliases
    /// of a single value.
    /// </summary>
    UPGRADE = 43,       //升级材料
    GROWTH = 44,        //成长材料
    STONE = 45,         //石头
    QUALITYSTONE = 46,  //品质石
    CHANGE = 47,
    HORN = 48,          //小喇叭
    SKILLUPGRADE = 49,  //技能升级书
    JUWEIJIAN = 50,
    RESOLVE = 51,       //可分解物品
    FLOWERNECTAR = 52,  //花蜜
    Money = (int)eEquip.eEquip_Gold,         //货币
}
