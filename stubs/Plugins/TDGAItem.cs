// Stand-in for the TalkingData game analytics items (TDGAItem): an outside service that is not
// rebuilt here. Each call records nothing beyond a Debug line.
using UnityEngine;

public static class TDGAItem
{
    public static void OnUse(string item, int itemNumber, bool isUsed)
    {
        Debug.Log("TDGAItem.OnUse " + item + " x" + itemNumber);
    }
}
