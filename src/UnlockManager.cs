using UnityEngine;


/// <summary>
/// Lock管理器
/// </summary>
public class UnlockManager
{
    /// <summary>
    /// 检查某类型是否被Lock
    /// </summary>
    /// <param name="uType"></param>
    /// <returns>true: UnLock</returns>
    public static bool CheckLock(LockType uType)
    {
        // Returns true when the type is unlocked, matching by the enum's integer value.
        return CheckFunctionLock((int)uType);
    }

    /// <summary>
    /// 检查是否被Lock
    /// </summary>
    /// <param name="nIndex"></param>
    /// <returns>true: UnLock</returns>
    private static bool CheckFunctionLock(int nIndex)
    {
		// A linear scan of the UI manager's lock id list; any match means the feature is locked.
		for(int i = 0;i < Single<CUIManager>.Instance.m_listLockId.Count ;i++)
		{
			if( Single<CUIManager>.Instance.m_listLockId[i] == nIndex)
			{
				return false;
			}
		}
        return true;
    }

}
