/*
 * Keeps Instance pointing at the live window: Awake sets it and then runs the base setup, and
 * OnDestroy clears it.
 */
using UnityEngine;

/// <summary>
/// 豪华新手礼包窗口（UI_FirstGift），内容是 RewardActivity_First 面板
/// </summary>
public class FirstGiftWindow : BaseWindow
{
    public static FirstGiftWindow Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
        base.Awake(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
