/*
 * Pickup dropped in battle. SetItem places it and stores its amount and kind. Update checks every
 * frame, and once the player is within PICK_DISTANCE it applies the effect for that kind and
 * deactivates itself.
 */
using UnityEngine;

/// <summary>
/// 战斗掉落(D0 金币, D1 宝箱, D2 能量): SetItem 放到怪物位置, 玩家走近时拾取
/// </summary>
public class DropItems : MonoBehaviour
{
    private uint m_uiNum;
    private ushort m_usDropsID;

    /// <summary>
    /// 拾取距离
    /// </summary>
    private const float PICK_DISTANCE = 1f;

    public void SetItem(Vector3 vPos, uint uiNum, ushort usDropsID)
    {
        transform.position = vPos;
        m_uiNum = uiNum;
        m_usDropsID = usDropsID;
    }

    void Update()
    {
        CFighter player = Single<CFighterManager>.Instance.Player;
        // Nothing is picked up while there is no player or no game window.
        if (player == null || player.gameObject == null || GameWindow.Instance == null)
        {
            return;
        }
        if (GameGlobal.Distance(player.Position, transform.position) > PICK_DISTANCE)
        {
            return;
        }
        switch (m_usDropsID)
        {
            case 0:
                // Gold is added to the scene's running total and is also passed to the game
                // window.
                Single<CSceneManager>.Instance.uiTotalGetGold += m_uiNum;
                GameWindow.Instance.GetGold(m_uiNum, player);
                break;
            case 1:
                GameWindow.Instance.GetChest(player);
                break;
            case 2:
                player.XP.Modify((int)m_uiNum);
                break;
        }
        // Deactivating ends the pickup; a drop ID other than 0, 1 or 2 is consumed the same way
        // with no effect.
        m_uiNum = 0;
        gameObject.SetActive(false);
    }
}
