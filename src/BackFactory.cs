/// <summary>
/// Creates one shared instance of each back-panel helper in the static constructor. DiamondM,
/// EquipCellM, EquipBack and InlayGem read these readonly fields instead of constructing their own.
/// </summary>
public class BackFactory
{
    public static readonly IDiamond diamond;
    public static readonly IEquipCell equipCell;
    public static readonly IEquip equipFunc;
    public static readonly ISelectEquip selectEquip;
    public static readonly IAttribute attribute;

    static BackFactory()
    {
        //单例比较难尽善尽美，懒得搞，直接写
        diamond = new DiamondC();
        equipCell = new EquipCellC();
        equipFunc = new EquipFunc();
        selectEquip = new SelectEquipC();
        attribute = new AttrUtil();
    }
}
