/*
 * A serializable record that pairs a timestamp, hour of day, day category and outdoor temperature
 * with a power value, as Helpers builds from measurements.
 */
using System;
using System.Runtime.Serialization;

namespace HeatLoadLibrary.DataClass
{
    [DataContract]
    public struct PowerItem
    {
        [DataMember]
        public DateTime DateTime;

        [DataMember]
        public double HourOfDay;

        [DataMember]
        public DayCategory DayCategory;

        [DataMember]
        public double OutdoorTemperature;

        [DataMember]
        public double Power;
    }
}
