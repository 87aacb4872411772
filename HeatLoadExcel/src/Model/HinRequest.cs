/*
 * Carries a timestamp and a Hin value, with public properties that read and write private backing
 * properties.
 */
using System;

namespace HeatLoadExcel.Model
{
    public class HinRequest
    {
        private DateTime Dt { get; set; }
        private double h { get; set; }

        public DateTime DateTime
        {
            get { return Dt; }
            set { Dt = value; }
        }
        public double Hin
        {
            get { return h; }
            set { h = value; }
        }
    }
}
