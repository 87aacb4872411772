/*
 * Plain record pairing a timestamp with approximated DeltaHot, HotOut and HotFlow values; it has
 * no behavior.
 */
using System;
using System.Xml.Serialization;

namespace HeatLoadLibrary.DataClass
{
    public class DeltaHot
    {
        public DateTime DateTime { get; set; }
        public double DeltaHotApproximation { get; set; }
        public double HotOutApproximation { get; set; }
        public double HotFlowApproximation { get; set; }
    }
}
