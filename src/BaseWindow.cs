using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 窗口基类: CUIManager 用 baseNode 把窗口放进窗口栈; isChange 的窗口在栈中有遮罩
/// </summary>
public class BaseWindow : MonoBehaviour
{
    /// <summary>
    /// 本窗口在 CUIManager 窗口栈中的节点
    /// </summary>
    public LinkedListNode<BaseWindow> baseNode;

    /// <summary>
    /// 是否显示遮罩(挡住下面的窗口)
    /// </summary>
    public bool isChange;

    protected void Awake()
    {
        Awake(false);
    }

    protected void Awake(bool isChange)
    {
        this.isChange = isChange;
        baseNode = new LinkedListNode<BaseWindow>(this);
    }

    /// <summary>
    /// 显示/隐藏本窗口下面的遮罩
    /// </summary>
    public void ShowUIMask(bool isShow)
    {
        GameMain.Instance.ShowMask(GetComponent<UIPanel>(), isShow);
    }

    /// <summary>
    /// 次数变化(购买等)后刷新
    /// </summary>
    public virtual void RefreshCount()
    {
    }

    /// <summary>
    /// 窗口回到栈顶时刷新
    /// </summary>
    public virtual void refresh()
    {
    }

    /// <summary>
    /// 开始战斗按钮
    /// </summary>
    public virtual void OnStartGameButtonEvent(GameObject go)
    {
    }
}
