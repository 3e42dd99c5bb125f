/*
 * Uint second counts: eHour 3600, eWeek 604800, eMonth 2592000 (30 days).
 */
using UnityEngine;

internal enum eTimeType : uint
{
    eHour = (60 * 60),
    eTwoHours = (60 * 60) * 2,
    eWeek = (60 * 60 * 24 * 7),
    eMonth = (60 * 60 * 24 * 30),
    eForever = uint.MaxValue
}
