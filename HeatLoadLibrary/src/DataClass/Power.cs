/*
 * Plain record pairing a timestamp with one approximated power value.
 */
namespace HeatLoadLibrary.DataClass {
    using System;

    public class Power
    {
        public DateTime DateTime { get; set; }
        public double PowerApproximation { get; set; }
    }
}
