using UnityEngine;

/// <summary>
/// 保底掉落计数: 每个召唤礼包 (GiftInfo.xml) 要打 usCount 次才必定触发一次.
/// 当前计数按账号存在 PlayerPrefs, 由服务器在结算回复中给出 (setPrefs).
/// </summary>
public class CLottery
{
    private string GetKey(ushort giftID)
    {
        return MGUtility.GetKeyForAccount("Lottery" + giftID);
    }

    /// <summary>
    /// 保存服务器给出的礼包当前计数
    /// </summary>
    public void setPrefs(byte number, ushort giftID)
    {
        PlayerPrefs.SetInt(GetKey(giftID), number);
    }

    /// <summary>
    /// 接下来打 count 次时哪几次会触发保底: 第 i 次触发则 flags 的第 i 位为 1.
    /// 礼包没有配置次数时不会触发.
    /// </summary>
    public void SetTriggerCount(int count, ushort giftID, out uint flags)
    {
        flags = 0;
        ushort max = Single<GameConfig>.Instance.GetGiftMaxCount(giftID);
        if (max == 0)
        {
            return;
        }
        int current = PlayerPrefs.GetInt(GetKey(giftID), 0);
        for (int i = 0; i < count; i++)
        {
            current++;
            if (current >= max)
            {
                flags |= 1u << i;
                current = 0;
            }
        }
    }
}
