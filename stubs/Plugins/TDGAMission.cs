// Stand-in for the TalkingData game analytics missions (TDGAMission): an outside service that is not
// rebuilt here. Each call records nothing beyond a Debug line.
using UnityEngine;

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        Debug.Log("TDGAMission.OnBegin " + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        Debug.Log("TDGAMission.OnCompleted " + missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        Debug.Log("TDGAMission.OnFailed " + missionId + " " + cause);
    }
}
