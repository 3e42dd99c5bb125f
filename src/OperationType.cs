public enum OperationType
{
    /// <summary>
    /// Contiguous from 0, so a new guild operation added at the end keeps the existing values.
    /// </summary>
    Look = 0,  //查看
    Allot = 1, //分配
    Remove = 2,  //开除
    Demise = 3,  //转让
    Delete = 4  //解散
};
