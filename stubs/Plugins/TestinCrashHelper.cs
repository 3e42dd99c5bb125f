// Stand-in for the Testin crash report SDK (TestinCrashHelper): an outside service that is not
// rebuilt here. Each call records nothing beyond a Debug line.
using UnityEngine;

public static class TestinCrashHelper
{
    public static void Init(string appKey, string channel)
    {
        Debug.Log("TestinCrashHelper.Init " + appKey + " " + channel);
    }
}
