/*
 * Binary JSON entry tags, numbered 1 to 7; zero matches no member.
 */
using System;

namespace LitJson
{
    public enum JSONBinaryTag
    {
        Array     = 1,
        Class    = 2,
        Value    = 3,
        IntValue   = 4,
        DoubleValue  = 5,
        BoolValue   = 6,
        FloatValue  = 7,
    }
}
