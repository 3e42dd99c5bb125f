/// <summary>
/// 战斗摇杆的状态: 当前方向(世界Y轴角度), 由 JoyControl 写入, 技能转向时也会改写
/// </summary>
public class JoystickHandler
{
    public static readonly JoystickHandler Instance = new JoystickHandler();

    public float angle;
}
