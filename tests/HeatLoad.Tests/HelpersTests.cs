/*
 * Exercises the Helpers extensions that the fitting code builds on. These move coefficient values
 * to and from flat arrays, draw random starting vectors within bounds, turn hourly measurements
 * into power items and calculations at a given transport delay, and evaluate the exchanger and
 * power approximations for each calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;
using HeatLoadLibrary.Static;
using Xunit;

namespace HeatLoad.Tests
{
    public class HelpersTests
    {
        private static readonly DateTime Start = new DateTime(2026, 1, 5);

        /// <summary>
        /// Builds hourly rows where hour i has outdoor −i, supplied 70 + i, returned 50 and flow 1.
        /// The first 24 rows are working days and the rest are free days; for example, hour 6 has
        /// outdoor −6 and supplied 76.
        /// </summary>
        private static List<Measurement> Measurements(int count)
        {
            return Enumerable.Range(0, count).Select(i => new Measurement
            {
                DateTime = Start.AddHours(i),
                DayCategory = i < 24 ? DayCategory.Working : DayCategory.Free,
                OutdoorTemperature = -i,
                SuppliedTemperature = 70 + i,
                ReturnedTemperature = 50,
                HotFlow = 1,
            }).ToList();
        }

        [Fact]
        public void CoefficientVectorsRunThroughAllFunctionsInOrder()
        {
            IList<BindableCoefficients> coefficients = new[]
            {
                new BindableCoefficients("glc", new[] { new VariableCoefficient("t", "glc", "Kk", DayCategory.Working, 1, 2, 0) }),
                new BindableCoefficients("egh", new[]
                {
                    new VariableCoefficient("t", "egh", "hg", DayCategory.Working, 3, 4, 0),
                    new VariableCoefficient("t", "egh", "rho", DayCategory.Working, 5, 6, 0),
                }),
            };

            // The flat array is spread over the functions in list order, so 7 goes to Kk, 8 to hg
            // and 9 to rho. The getters read back in that same order, with mins 1, 3, 5 and maxs
            // 2, 4, 6 from the constructors.
            coefficients.SetValues(new double[] { 7, 8, 9 });

            Assert.Equal(new double[] { 7, 8, 9 }, coefficients.GetValues());
            Assert.Equal(new double[] { 1, 3, 5 }, coefficients.GetMins());
            Assert.Equal(new double[] { 2, 4, 6 }, coefficients.GetMaxs());
        }

        [Fact]
        public void UniformPopulationStaysWithinTheBounds()
        {
            // 200 two-dimensional vectors. Finding values on both sides of 15 shows the second
            // coordinate is spread across its range rather than fixed.
            var population = Helpers.PopulateUniformly(new double[] { -1, 10 }, new double[] { 1, 20 }, 200, 2);

            Assert.Equal(200, population.Length);
            Assert.All(population, x => Assert.True(x.Length == 2 && x[0] >= -1 && x[0] <= 1 && x[1] >= 10 && x[1] <= 20));
            Assert.Contains(population, x => x[1] > 15);
            Assert.Contains(population, x => x[1] < 15);
        }

        [Fact]
        public void PowerItemsTakeTheSuppliedAverageBeforeAndTheReturnedAfterTheDelay()
        {
            // With delay 2, item 6 uses flow 1, supplied 74 (the hour-4 value, two hours earlier)
            // and returned 50.
            var items = Helpers.PowerItemsFromMeasurements(Measurements(12), 2);

            Assert.Equal(12, items.Count);
            Assert.Equal(Start.AddHours(6), items[6].DateTime);
            Assert.Equal(6, items[6].HourOfDay);
            Assert.Equal(-6, items[6].OutdoorTemperature);
            Assert.Equal(HeatMath.Power(1, 74, 50), items[6].Power, 9);
        }

        [Fact]
        public void CalculationsOfALaterPeriodUseTheirOwnMeasurements()
        {
            // The period is inclusive at both ends, so hours 5 and 6 give two calculations.
            var calculations = Helpers.CalculationsFromMeasurements(Measurements(12), Start.AddHours(5), Start.AddHours(6), 2);

            Assert.Equal(new[] { Start.AddHours(5), Start.AddHours(6) }, calculations.Select(c => c.DateTime));
            var calculation = calculations[0];
            Assert.Equal(2, calculation.BackwardDelay);
            Assert.Equal(2, calculation.ForwardDelay);
            // HotIn 73 is the supplied temperature of hour 3, two hours before hour 5, and
            // DeltaHot is 73 − 50 = 23.
            Assert.Equal(73, calculation.HotIn, 9);
            Assert.Equal(50, calculation.HotOut, 9);
            Assert.Equal(23, calculation.DeltaHot, 9);
            Assert.Equal(HeatMath.Power(1, 73, 50), calculation.Power, 9);
            Assert.Equal(-5, calculation.OutdoorTemperature);
        }

        [Fact]
        public void ApproximationsEvaluateTheExchangerAndThePowerFunctionPerCalculation()
        {
            // The two calculations differ only in date and day category.
            var calculations = new List<Calculation>
            {
                new Calculation { DateTime = Start, HourOfDay = 7, OutdoorTemperature = 3, DayCategory = DayCategory.Free, HotIn = 2, Power = 3 },
                new Calculation { DateTime = Start.AddHours(1), HourOfDay = 7, OutdoorTemperature = 3, DayCategory = DayCategory.Working, HotIn = 2, Power = 3 },
            };

            // Only the first result is checked; with HotIn 2, Power 3 and coefficients 1 it
            // matches the HeatMath values 19 and −17.
            var deltaHot = Helpers.DeltaHotApproximations(calculations, 1, 1, 1, 1, 1)[0];
            Assert.Equal(Start, deltaHot.DateTime);
            Assert.Equal(19, deltaHot.DeltaHotApproximation, 12);
            Assert.Equal(-17, deltaHot.HotOutApproximation, 12);
            Assert.Equal(HeatMath.HotFlowApproximation(2, 3, 1, 1, 1, 1, 1), deltaHot.HotFlowApproximation, 6);

            // Three fourth-degree polynomials start with empty coefficient lists and get their
            // values from the 15-element array that follows.
            var polynomials = Enumerable.Range(0, 3).Select(i => new Function1Polynomial4(new BindableCoefficients("p4", new VariableCoefficient[0]))).ToArray();
            var power = new Function3Power(polynomials[0], polynomials[1], polynomials[2]);
            power.CoefficientsFromArray(new double[] { 0, 1, 0, 0, 0, 10, 0, 0, 0, 0, 0, 1, 0, 0, 0 });
            // Same hour and temperature, yet the free-day calculation gives 13 and the working-day
            // one gives 10, so the day category selects different coefficients.
            Assert.Equal(new double[] { 13, 10 }, Helpers.PowerApproximations(calculations, power).Select(p => p.PowerApproximation));
        }
    }
}
