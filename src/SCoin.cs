/*
 * Pairs a coin type with an amount. The copy constructor duplicates another SCoin's type and
 * amount field by field.
 */
using UnityEngine;

/// <summary>
/// 虚拟币
/// </summary>
public struct SCoin
{
    public CAccountData.eCoinType m_eCoinType;
    public uint m_uiCoinNumber;

    public SCoin(SCoin coin)
    {
        m_eCoinType = coin.m_eCoinType;
        m_uiCoinNumber = coin.m_uiCoinNumber;
    }

    public SCoin(CAccountData.eCoinType coinType, uint coinNumber)
    {
        m_eCoinType = coinType;
        m_uiCoinNumber = coinNumber;
    }
}
