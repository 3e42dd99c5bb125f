/// <summary>
/// 公会商店物品的价格 (Guildpricelist.txt 一行, 列见 eGuildPrice): NeedDKP 是兑换所需的公会贡献.
/// </summary>
public class CGuildPrice
{
    public ushort ItemID;
    public uint NeedDKP;
}
