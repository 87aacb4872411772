/*
 * Maps a date and time to its day category.
 */
using System;
using HeatLoadLibrary.DataClass;

namespace HeatLoadExcel.Service
{
    public interface ICalendarService
    {
        DayCategory GetDayCategory(DateTime dateTime);
    }
}
