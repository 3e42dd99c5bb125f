using UnityEngine;

/// <summary>
/// 一个功能按钮的解锁信息 (LevelLock.xml 子节点): 等级和VIP达到后开启.
/// </summary>
public class CLevelLock
{
    public ushort Level;
    public byte btVip;
    public string Desc;
    public string Pictrue;
    public byte ucUIState;
    /// <summary>
    /// 解锁时弹出提示
    /// </summary>
    public bool bPopup;
    public byte btGroup;
    public string strEffect;
    /// <summary>
    /// 按钮已开启 (配置对象是共用的, 由按钮设置和清除)
    /// </summary>
    public bool isOpen;
    /// <summary>
    /// 按钮的世界坐标, 解锁时飞入动画的终点 (按钮移动时更新)
    /// </summary>
    public Vector3 MoveToPos;
}
