/*
 * Classifies a day as working or free; the values are bit flags that can be combined.
 */
using System;

namespace HeatLoadLibrary.DataClass
{
    [Flags]
    public enum DayCategory
    {
        Working = 0x01,
        Free = 0x02,
    }
}
