/*
 * Plain data record for one predicted time step, holding a timestamp, day category, hour of day
 * and outdoor temperature together with Power, HotIn, DeltaHot, HotOut, HotFlow, the two delays
 * and supplied and returned temperatures.
 */
using System;

namespace HeatLoadLibrary.DataClass {
    public class Prediction
    {
        public DateTime DateTime { get; set; }
        public DayCategory DayCategory { get; set; }
        public double HourOfDay { get; set; }
        public double OutdoorTemperature { get; set; }
        public double Power { get; set; }
        public double HotIn { get; set; }
        public double DeltaHot { get; set; }
        public double HotOut { get; set; }
        public double HotFlow { get; set; }
        public int BackwardDelay { get; set; }
        public int ForwardDelay { get; set; }
        public double SuppliedTemperature { get; set; }
        public double ReturnedTemperature { get; set; }
    }
}
