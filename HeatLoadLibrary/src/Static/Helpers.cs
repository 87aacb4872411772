/*
 * Static utilities that turn raw measurements into derived heat-load records, and that move
 * coefficient values between flat arrays and bindable coefficient groups. For each measurement,
 * the record builders get backward and forward indices from HeatMath. They average the supplied
 * temperature in a window around the backward index, take the returned temperature at the forward
 * index, and compute power from flow and those two temperatures. The coefficient helpers all
 * flatten groups in the same order, so arrays from GetValues, GetMins and GetMaxs line up index by
 * index with SetValues and with the bounds PopulateUniformly takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;

namespace HeatLoadLibrary.Static
{
    public static class Helpers
    {
        /// <summary>
        /// Writes values in the flattened order of every group's coefficients; values needs at
        /// least that many entries or the indexing throws, and any extra entries are ignored.
        /// </summary>
        public static void SetValues(this IList<BindableCoefficients> Coefficients, double[] values)
        {
            int i = 0;
            foreach (VariableCoefficient c in Coefficients.SelectMany(o => o.Coefficients))
                c.Value = values[i++];
        }

        public static double[] GetValues(this IList<BindableCoefficients> Coefficients)
        {
            return Coefficients.SelectMany(a => a.Coefficients).Select(c => c.Value).ToArray();
        }

        public static double[] GetMins(this IList<BindableCoefficients> Coefficients)
        {
            return Coefficients.SelectMany(a => a.Coefficients).Select(c => c.Min).ToArray();
        }

        public static double[] GetMaxs(this IList<BindableCoefficients> Coefficients)
        {
            return Coefficients.SelectMany(a => a.Coefficients).Select(c => c.Max).ToArray();
        }

        /// <summary>
        /// Returns n random points of d coordinates, each drawn uniformly from [min[j], max[j]), so
        /// min and max need at least d entries. For example, min 2, max 6 and NextDouble 0.25 give
        /// 3.
        /// </summary>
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

        /// <summary>
        /// Averages SuppliedTemperature over indices center-size through center+size. A window that
        /// starts before 0 is shifted right to keep its width, while one past the end is only cut
        /// off. For example, center 1 and size 2 give -1..3, which shifts to 0..4, and with Count 3
        /// this becomes 0..2. An empty list gives 0/0, which is NaN.
        /// </summary>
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
            return accumulator / (to - from);
        }

        /// <summary>
        /// Uses the same window rule as SuppliedTemperatureAverage, applied to ReturnedTemperature;
        /// with size 0 and center in range, it returns the single sample at center.
        /// </summary>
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
            return accumulator / (to - from);
        }

        /// <summary>
        /// Builds one PowerItem per measurement, in input order. R reaches only the HeatMath delay
        /// lookups. HourOfDay takes the whole hour, so minutes are dropped. Each element runs two
        /// delay lookups and two window scans over the full list.
        /// </summary>
        public static List<PowerItem> PowerItemsFromMeasurements(
            IList<Measurement> measurements,
            double R)
        {
            return measurements.Select(
                (measurement, index) =>
                {
                    int backDelay = HeatMath.BackwardDelay(R, index, measurements);
                    int forwardDelay = HeatMath.ForwardDelay(R, index, measurements);
                    // A window of size 2 spans up to five samples, shifted or cut at the list
                    // edges.
                    double supplTempAvg = SuppliedTemperatureAverage(backDelay, 2, measurements);
                    double retTempAvg = ReturnedTemperatureAverage(forwardDelay, 0, measurements);
                    double power = HeatMath.Power(measurement.HotFlow,
                        supplTempAvg, retTempAvg);
                    return new PowerItem()
                    {
                        DateTime = measurement.DateTime,
                        HourOfDay = measurement.DateTime.Hour,
                        DayCategory = measurement.DayCategory,
                        OutdoorTemperature = measurement.OutdoorTemperature,
                        Power = power
                    };
                }).ToList();
        }

        /// <summary>
        /// Computes the same values per measurement as PowerItemsFromMeasurements but keeps the
        /// intermediate temperatures and flow, then drops records outside from..to, with both ends
        /// inclusive. Filtering comes after the projection, so index still refers to the position
        /// in the full list and delays can reach samples outside the range.
        /// </summary>
        public static List<Calculation> CalculationsFromMeasurements(
            IList<Measurement> measurements,
            DateTime from,
            DateTime to,
            double R)
        {
            return measurements.Select(
                (measurement, index) =>
                {
                    int backDelay = HeatMath.BackwardDelay(R, index, measurements);
                    int forwardDelay = HeatMath.ForwardDelay(R, index, measurements);
                    double supplTempAvg = SuppliedTemperatureAverage(backDelay, 2, measurements);
                    double retTempAvg = ReturnedTemperatureAverage(forwardDelay, 0, measurements);
                    double power = HeatMath.Power(measurement.HotFlow, 
                        supplTempAvg, retTempAvg);
                    // Delays are stored as offsets in samples from the current index rather than
                    // as absolute indices; for example, index 10 with a forward index of 13 stores
                    // 3, and a backward index of 8 stores 2.
                    return new Calculation()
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
                }).Where(o => o.DateTime >= from && o.DateTime <= to).ToList();
        }

        /// <summary>
        /// Estimates, per calculation and in the same order, the supply-return difference from
        /// HotIn and Power using coefficients a through e. It then derives the outlet temperature
        /// and the flow that would carry that power at this difference.
        /// </summary>
        public static List<DeltaHot> DeltaHotApproximations(
            List<Calculation> calculations,
            double a,
            double b,
            double c,
            double d,
            double e)
        {
            return calculations.Select(calculation =>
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
                // Follows from Power = cp × flow × deltaHot; a deltaHot of 0 yields an infinite or
                // NaN flow rather than an exception, since this is double division.
                var hotFlow = calculation.Power / (HeatMath.cp * deltaHot);

                return new DeltaHot()
                {
                    DateTime = calculation.DateTime,
                    DeltaHotApproximation = deltaHot,
                    HotOutApproximation = hotOut,
                    HotFlowApproximation = hotFlow,
                };
            }).ToList();
        }

        /// <summary>
        /// Evaluates powerFunction at each calculation's hour, outdoor temperature and day
        /// category, one result per input in the same order, each carrying the input's timestamp.
        /// </summary>
        public static List<Power> PowerApproximations(
            List<Calculation> calculations,
            IFunction3 powerFunction)
        {
            return calculations.Select(calculation =>
            {
                var powerApprox = powerFunction.Evaluate(
                    calculation.HourOfDay,
                    calculation.OutdoorTemperature,
                    calculation.DayCategory);

                return new Power()
                {
                    DateTime = calculation.DateTime,
                    PowerApproximation = powerApprox,
                };
            }).ToList();
        }
    }
}
