// Stand-in for the TalkingData game analytics account (TDGAAccount): an outside service that is not
// rebuilt here. Each call records nothing beyond a Debug line.
using UnityEngine;

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TDGAAccount.SetAccount " + accountId);
        return new TDGAAccount();
    }

    public void SetAccountName(string accountName)
    {
        Debug.Log("TDGAAccount.SetAccountName " + accountName);
    }

    public void SetGameServer(string gameServer)
    {
        Debug.Log("TDGAAccount.SetGameServer " + gameServer);
    }

    public void SetLevel(int level)
    {
        Debug.Log("TDGAAccount.SetLevel " + level);
    }
}
