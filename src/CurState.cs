/// <summary>
/// 界面管理器当前状态的类型(CUIManager.m_curState); 代码中没有按名字用到的成员.
/// </summary>
public enum CurState
{
}
