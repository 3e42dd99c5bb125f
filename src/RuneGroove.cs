using System;

//符文凹槽类型
public enum RuneType
{
    /// <summary>
    /// There is no 0 member, so a default-initialised RuneType holds a value no entry names.
    /// </summary>
    eRUNECOLD = 1,       //冷
    eRUNEFIRE = 2,       //火
    eRUNETHUNDER = 3,    //电
    eHURTADD = 4,  //增伤
    eHURTSUBTRACTING = 5 //减伤
};

// 符文凹槽
public struct RuneGroove
{
    /// <summary>
    /// Type is a uint, not RuneType, so a cast is needed and any number fits, including ones no
    /// RuneType names.
    /// </summary>
    public uint Type;
    public uint Index;
    public uint UnlockLevel;
    /// <summary>
    /// Coordinate is kept as text and must be parsed before use.
    /// </summary>
    public string Coordinate;
}
