/*
 * Turns joystick drags into player movement. OnPress starts or ends a drag and stops the player on
 * release; OnDrag adds up the drag offset; Update, while held, turns that offset into a heading
 * relative to the main camera, then faces the player that way and plays the run action.
 */
using UnityEngine;

/// <summary>
/// 战斗摇杆: 按住拖动时让玩家朝拖动方向(相对镜头)跑, 松开停下. 方向写入 JoystickHandler.
/// </summary>
public class JoyControl : MonoBehaviour
{
    private bool m_bPress;
    private Vector2 m_vOffset;

    void OnPress(bool isPressed)
    {
        m_bPress = isPressed;
        // The offset is reset on press and on release, so each drag measures from where it
        // started.
        m_vOffset = Vector2.zero;
        if (!isPressed && Single<CFighterManager>.Instance.Player != null)
        {
            Single<CFighterManager>.Instance.Player.JoyStop();
        }
    }

    void OnDrag(Vector2 delta)
    {
        m_vOffset += delta;
    }

    void Update()
    {
        // Drags shorter than one unit are ignored.
        if (!m_bPress || m_vOffset.sqrMagnitude < 1f)
        {
            return;
        }
        CFighter player = Single<CFighterManager>.Instance.Player;
        if (player == null || player.gameObject == null || player.HP.Value == 0)
        {
            return;
        }
        // 摇杆操作打断自动战斗
        player.ActionLock(eActionLock.eAL_AIBreak, 0.5f);
        // The AI-break lock is applied before this check, so even a blocked drag still interrupts
        // auto battle.
        if (player.IsActionLock(eActionLock.eAL_AI_Input) || player.IsActionLock(eActionLock.eAL_Attack))
        {
            return;
        }
        float fCameraYaw = Camera.main != null ? Camera.main.transform.eulerAngles.y : 0f;
        // Atan2(x, y) measures from screen up: a drag straight right gives 90 degrees, then the
        // camera yaw is added.
        float fAngle = (float)(System.Math.Atan2(m_vOffset.x, m_vOffset.y) * 180.0 / System.Math.PI) + fCameraYaw;
        JoystickHandler.Instance.angle = fAngle;
        player.SetDirect(Quaternion.Euler(0f, fAngle, 0f));
        player.MoveSpeed = GameGlobal.MoveSpeed;
        // The short move lock is renewed every frame while dragging, so it runs out soon after the
        // drag stops.
        player.ActionLock(eActionLock.eAL_Move, 0.1f);
        player.PlayAction("Run", 1f, -1f, true);
    }
}
