using System;
using System.Collections.Generic;
using System.Linq;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;

namespace HeatLoadLibrary.Static
{
    public static class Helpers
    {
        public static void SetValues(this IList<BindableCoefficients> Coefficients, double[] values)
        {
            int i = 0;
            foreach (VariableCoefficient c in Coefficients.SelectMany(o => o.Coefficients))
                c.Value = values[i++];
        }

        public static double[] GetValues(this IList<BindableCoefficients> Coefficients)
        {
            double[] result = Coefficients.SelectMany(a => a.Coefficients).Select(c => c.Value).ToArray();
            return result;
        }

        public static double[] GetMins(this IList<BindableCoefficients> Coefficients)
        {
            double[] result = Coefficients.SelectMany(a => a.Coefficients).Select(c => c.Min).ToArray();
            return result;
        }

        public static double[] GetMaxs(this IList<BindableCoefficients> Coefficients)
        {
            double[] result = Coefficients.SelectMany(a => a.Coefficients).Select(c => c.Max).ToArray();
            return result;
        }

        public static double[][] PopulateUniformly(double[] min, double[] max, int n, int d)
        {
            var rnd = new Random();
            var x = new double[n][];

            for (int i = 0; i < n; i++)
            {
                x[i] = new double[d];
                for (int j = 0; j < d; j++)
                {
                    x[i][j] = min[j] + (max[j] - min[j]) * rnd.NextDouble();
                }
            }
            return x;
        }

        public static double SuppliedTemperatureAverage(
            int center,
            int size,
            IList<Measurement> measurements)
        {
            int from = center - size;
            int to = center + size + 1;

            if (from < 0)
            {
                to -= from;
                from = 0;
            }
            if (to > measurements.Count())
            {
                to = measurements.Count();
            }

            double accumulator = 0;
            for (int i = from; i < to; i++)
            {
                accumulator += measurements[i].SuppliedTemperature;
            }
            double result = accumulator / (to - from);
            return result;
        }

        public static double ReturnedTemperatureAverage(
            int center,
            int size,
            IList<Measurement> measurements)
        {
            int from = center - size;
            int to = center + size + 1;

            if (from < 0)
            {
                to -= from;
                from = 0;
            }
            if (to > measurements.Count())
            {
                to = measurements.Count();
            }

            double accumulator = 0;
            for (int i = from; i < to; i++)
            {
                accumulator += measurements[i].ReturnedTemperature;
            }
            double result = accumulator / (to - from);
            return result;
        }

        public static List<PowerItem> PowerItemsFromMeasurements(
            IList<Measurement> measurements,
            double R)
        {
            List<PowerItem> result = measurements.Select(
                (measurement, index) =>
                {
                    int backDelay = HeatMath.BackwardDelay(R, index, measurements);
                    int forwardDelay = HeatMath.ForwardDelay(R, index, measurements);
                    double supplTempAvg = SuppliedTemperatureAverage(backDelay, 2, measurements);
                    double retTempAvg = ReturnedTemperatureAverage(forwardDelay, 0, measurements);
                    double power = HeatMath.Power(measurement.HotFlow,
                        supplTempAvg, retTempAvg);
                    PowerItem item = new PowerItem()
                    {
                        DateTime = measurement.DateTime,
                        HourOfDay = measurement.DateTime.Hour,
                        DayCategory = measurement.DayCategory,
                        OutdoorTemperature = measurement.OutdoorTemperature,
                        Power = power
                    };
                    return item;
                }).ToList();
            return result;
        }

        public static List<Calculation> CalculationsFromMeasurements(
            IList<Measurement> measurements,
            DateTime from,
            DateTime to,
            double R)
        {
            List<Calculation> result = measurements.Select(
                (measurement, index) =>
                {
                    int backDelay = HeatMath.BackwardDelay(R, index, measurements);
                    int forwardDelay = HeatMath.ForwardDelay(R, index, measurements);
                    double supplTempAvg = SuppliedTemperatureAverage(backDelay, 2, measurements);
                    double retTempAvg = ReturnedTemperatureAverage(forwardDelay, 0, measurements);
                    double power = HeatMath.Power(measurement.HotFlow, 
                        supplTempAvg, retTempAvg);
                    Calculation calc = new Calculation()
                    {
                        DateTime = measurement.DateTime,
                        DayCategory = measurement.DayCategory,
                        HourOfDay = measurement.DateTime.Hour,
                        OutdoorTemperature = measurement.OutdoorTemperature,
                        ForwardDelay = forwardDelay - index,
                        BackwardDelay = index - backDelay,
                        HotIn = supplTempAvg,
                        HotOut = retTempAvg,
                        DeltaHot = supplTempAvg - retTempAvg,
                        HotFlow = measurement.HotFlow,
                        Power = power
                    };
                    return calc;
                }).Where(o => o.DateTime >= from && o.DateTime <= to).ToList();
            return result;
        }

        public static List<DeltaHot> DeltaHotApproximations(
            List<Calculation> calculations,
            double a,
            double b,
            double c,
            double d,
            double e)
        {
            List<DeltaHot> result = calculations.Select(calculation =>
            {
                var deltaHot = HeatMath.DeltaHotApproximation(
                    calculation.HotIn,
                    calculation.Power,
                    a,
                    b,
                    c,
                    d,
                    e);

                var hotOut = calculation.HotIn - deltaHot;
                var hotFlow = calculation.Power / (4.179999828338623 * deltaHot);

                DeltaHot item = new DeltaHot()
                {
                    DateTime = calculation.DateTime,
                    DeltaHotApproximation = deltaHot,
                    HotOutApproximation = hotOut,
                    HotFlowApproximation = hotFlow,
                };
                return item;
            }).ToList();
            return result;
        }

        public static List<Power> PowerApproximations(
            List<Calculation> calculations,
            IFunction3 powerFunction)
        {
            List<Power> result = calculations.Select(calculation =>
            {
                var powerApprox = powerFunction.Evaluate(
                    calculation.HourOfDay,
                    calculation.OutdoorTemperature,
                    calculation.DayCategory);

                Power item = new Power()
                {
                    DateTime = calculation.DateTime,
                    PowerApproximation = powerApprox,
                };
                return item;
            }).ToList();
            return result;
        }
    }
}
