/*
 * Offers a reset and a query for measurements between two times.
 */
using System;
using System.Collections.Generic;
using HeatLoadLibrary.DataClass;

namespace HeatLoadExcel.Service
{
    public interface IMeasurementService
    {
        void ResetMeasuremets();

        List<Measurement> GetMeasurements(DateTime from, DateTime to);
    }
}
