/*
 * Holds three timestamps: measurement start, measurement end and prediction end; nothing here
 * checks their order.
 */
using System;

namespace HeatLoadLibrary.DataClass
{
    public class Interval {
        public DateTime MeasurementFrom { get; set; }
        public DateTime MeasurementTo { get; set; }
        public DateTime PredictionTo { get; set; }
    }
}
