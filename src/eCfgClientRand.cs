/// <summary>
/// Two fields: the random packet ID at 0 and the item list at 1.
/// </summary>
public enum eCfgClientRand
{
    RandPacketID = 0,
    ItemList
}
