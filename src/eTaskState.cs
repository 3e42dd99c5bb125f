/// <summary>
/// Task states: CanNotGet 0, CanGet 1, AlreadyGet 2, Close 3, CanDo 4.
/// </summary>
public enum eTaskState
{
    CanNotGet = 0,
    CanGet,
    AlreadyGet,
    Close,       //是为完成的任务默认状态',      
    CanDo,       //已解锁，未完成任务',
}
