/// <summary>
/// Each value matches the story step index named in its comment.
/// </summary>
public enum eStoryType
{
    eContext = 0,   // 对白对应步骤0
    eCamera  = 1,   // 角色运镜对应步骤1
    eEnemy   = 2,   // 敌人走位对应步骤2
    eHUDText = 3,   // 屏幕表现2D对应步骤3
    eMove    = 4,   // 角色移动控制对应步骤4
};
