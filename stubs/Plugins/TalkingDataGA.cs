// Stand-in for the TalkingData game analytics SDK (TalkingDataGA): an outside service that is not
// rebuilt here. Each call records nothing beyond a Debug line.
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Debug.Log("TalkingDataGA.OnStart " + appId + " " + channelId);
    }

    public static void OnEnd()
    {
        Debug.Log("TalkingDataGA.OnEnd");
    }
}
