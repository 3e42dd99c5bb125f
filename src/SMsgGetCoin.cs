/*
 * Reads a coin-type to total map and writes each entry straight into the account's coin array.
 * Each value replaces the stored total instead of being added to it. Coin types missing from the
 * block keep their old values.
 */
using System.Collections.Generic;

/// <summary>
/// 货币变化块: &lt;货币类型, 新总数&gt;, 读出时直接写进账号的货币数组.
/// </summary>
public class SMsgGetCoin
{
    public SMsgGetCoin(CMsg Msg)
    {
        Dictionary<byte, uint> coinDic = new Dictionary<byte, uint>();
        Msg.Deserialize(ref coinDic);
        foreach (KeyValuePair<byte, uint> coin in coinDic)
        {
            Single<CAccountData>.Instance.m_CoinArray[coin.Key] = coin.Value;
        }
    }
}
