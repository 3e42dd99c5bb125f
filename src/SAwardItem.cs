/*
 * Bundles a money amount with a list of CItem rewards.
 */
using System.Collections.Generic;

public struct SAwardItem 
{
    public ushort money;
    public List<CItem> pCitem;
}
