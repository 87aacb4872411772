/*
 * Gives an outdoor temperature for a given date and time.
 */
using System;

namespace HeatLoadExcel.Service
{
    public interface IWeatherPredicitionService
    {
        double GetOutDoorTemperature(DateTime dateTime);
    }
}
