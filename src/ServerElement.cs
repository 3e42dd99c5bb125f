/*
 * Six server fields numbered 0 to 5; Num is 6, their count.
 */
using System;

public enum ServerElement
{
    Name = 0,
    Ip,
    State,
    Version,
    Port,
    UiLock,
    Num
}
