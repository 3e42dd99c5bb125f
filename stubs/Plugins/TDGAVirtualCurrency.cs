// Stand-in for the TalkingData game analytics virtual currency (TDGAVirtualCurrency): an outside
// service that is not rebuilt here. Each call records nothing beyond a Debug line.
using UnityEngine;

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log("TDGAVirtualCurrency.OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnReward(double virtualCurrencyAmount, string reason, bool isRewarded)
    {
        Debug.Log("TDGAVirtualCurrency.OnReward " + virtualCurrencyAmount + " " + reason);
    }
}
