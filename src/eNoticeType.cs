/// <summary>
/// Values leave gaps at 3 to 9 and 12 to 14.
/// </summary>
public enum eNoticeType
{
    eNT_SeniorItem = 0, //高级道具
    eNT_SeniorFashion = 1, //高级时装
    eNT_SeniorPet = 2, //高级精灵

    eNT_FirstPass = 10, //首通
    eNT_FirstLevel = 11, //首级

    eNT_ShopRefresh = 15, //商店刷新  
    eNT_Maintenance = 16, //服务器维护提示
}
