/*
 * Shows one arena reward band in the reward list: the rank band, the arena points and the gem
 * count, with the cap sprite always hidden.
 */
using UnityEngine;

public class CheckItem : MonoBehaviour
{
    public UILabel _randNum;
    public UILabel _scoreNum;
    public UILabel _diamondNum;
    public UISprite _cap;


    public void SetInfo(SArenaReward data)
    {
        // A band with equal ends shows one rank, such as "1"; otherwise it shows both ends, such
        // as "4 - 10".
        if (data.usLimitStart == data.usLimitEnd)
        {
            _randNum.text = data.usLimitStart.ToString();
        }
        else
        {
            _randNum.text = string.Empty 
                + data.usLimitStart + " - "
                + data.usLimitEnd;
        }
        _cap.gameObject.SetActive(false);
        _scoreNum.text = data.usArenaPoints.ToString();
        _diamondNum.text = data.usGem.ToString();

    }
}
