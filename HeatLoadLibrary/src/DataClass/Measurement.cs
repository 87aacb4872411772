/*
 * Plain data record for one measured time step: timestamp, HotFlow, day category, outdoor
 * temperature, and supplied and returned temperatures.
 */
namespace HeatLoadLibrary.DataClass {
    using System.Xml.Serialization;
    using System;

    public class Measurement {
        public DateTime DateTime { get; set; }
        public double HotFlow { get; set; }
        public DayCategory DayCategory { get; set; }
        public double OutdoorTemperature { get; set; }
        public double SuppliedTemperature { get; set; }
        public double ReturnedTemperature { get; set; }
    }
}
