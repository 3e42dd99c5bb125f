/*
 * Holds shop package data only, with no methods; each entry pairs an item id with a coin type,
 * price and count.
 */
using UnityEngine;
using System.Collections.Generic;

public class CShopItem
{
    public struct shopType 
    {
        public ushort usItemId;
        public CAccountData.eCoinType coinType;    //CAccountData.eCoinType 
        public uint price;           //价格
        public ushort count;           //数量
    }
    public  byte btPackageID;
    public  float SingleSale;
    public float TenSale;
    public  ushort usHeroDemand;
    public  ushort usArenaPointsValue;	
    public  byte btIndex;
    public  byte btVipDemand;
    /// <summary>
    /// Left null until a caller assigns it; nothing here ties a key to its entry's usItemId.
    /// </summary>
    public  Dictionary<ushort, shopType> shopDic;
}
