/*
 * Checks the model functions by setting coefficients from arrays and comparing the results with
 * values worked out by hand. It then checks deep copies, which argument each part of the power
 * models receives, and the RMSE fitness with its bound and length checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Function;
using Xunit;

namespace HeatLoad.Tests
{
    public class FunctionTests
    {
        /// <summary>
        /// An empty coefficient list is enough here, since the values are set through
        /// CoefficientsFromArray.
        /// </summary>
        private static BindableCoefficients Coefficients(string name)
        {
            return new BindableCoefficients(name, new List<VariableCoefficient>());
        }

        private static Function1Polynomial4 Polynomial(params double[] values)
        {
            var function = new Function1Polynomial4(Coefficients("p4"));
            if (values.Length > 0)
                function.CoefficientsFromArray(values);
            return function;
        }

        [Fact]
        public void OneVariableModelsEvaluateTheirCoefficientsAndDeepCopyKeepsThem()
        {
            var egh = new Function1Egh(2, Coefficients("egh"));
            egh.CoefficientsFromArray(new double[] { 2, 1, 5, 0 });
            // With coefficients 2, 1, 5, 0 and a first argument of 2, the inputs 3 and 27, which
            // lie 24 apart, both give 2, and 4 gives 2·e^-0.5.
            Assert.Equal(2, egh.Evaluate(3), 12);
            Assert.Equal(2, egh.Evaluate(27), 12);
            Assert.Equal(2 * Math.Exp(-0.5), egh.Evaluate(4), 12);
            egh.CoefficientsFromArray(new double[] { 2, 1, 5, -1 });
            // A fourth coefficient of -1 turns the value at 6 into 0.
            Assert.Equal(0, egh.Evaluate(6));

            var glc = new Function1Glc(Coefficients("glc"));
            glc.CoefficientsFromArray(new double[] { 10, 1, 1, 2, 0, 1 });
            Assert.Equal(6, glc.Evaluate(0), 12);

            var hourly = new Function1HourlyParameters("hp", Coefficients("hp"));
            hourly.CoefficientsFromArray(Enumerable.Range(0, 24).Select(i => 10.0 * i).ToArray());
            Assert.Equal(50, hourly.Evaluate(5));
            // Hour 5 takes the sixth value, 50; hour 24 gives 0.
            Assert.Equal(0, hourly.Evaluate(24));

            // The coefficients rise in power: 1 + 2·2 + 3·4 + 4·8 + 5·16 = 129.
            Assert.Equal(129, Polynomial(1, 2, 3, 4, 5).Evaluate(2), 12);

            var piecewise = new FunctionPiecewiseLinear(new double[] { 0, 10, 20, 30, 40, 50 }, Coefficients("pcl"));
            piecewise.CoefficientsFromArray(new double[] { 0, 10, 0, 10, 0, 10 });
            // Between knots the value is interpolated linearly: halfway from 0 to 10 and halfway
            // from 10 back to 0 both give 5. Past the last knot, 60 gives 0.
            Assert.Equal(5, piecewise.Evaluate(5), 12);
            Assert.Equal(5, piecewise.Evaluate(15), 12);
            Assert.Equal(0, piecewise.Evaluate(60));

            var timeEgh = new Function1TimeEgh("egh", new Function1Egh(0, Coefficients("egh1")), new Function1Egh(0, Coefficients("egh2")));
            timeEgh.CoefficientsFromArray(new double[] { 2, 1, 5, 0, 3, 1, 7, 0 });
            // ArrayLength is the sum of the two parts' four coefficients each.
            Assert.Equal(8, timeEgh.ArrayLength);
            Assert.Equal(2 + 3 * Math.Exp(-2), timeEgh.Evaluate(5), 12);

            // After copying, overwriting the original's coefficients with 24 zeros must change its
            // value but not the copy's, so a copy shares no coefficient storage. Twenty-four
            // values cover the longest array, the hourly one.
            foreach (IFunction1 function in new IFunction1[] { egh, glc, hourly, piecewise, timeEgh })
            {
                var copy = function.DeepCopy();
                foreach (var x in new double[] { 3, 5, 15 })
                    Assert.Equal(function.Evaluate(x), copy.Evaluate(x));
                function.CoefficientsFromArray(new double[24]);
                Assert.NotEqual(function.Evaluate(3), copy.Evaluate(3));
            }
        }

        [Fact]
        public void PowerModelsGiveTheTemperaturePartTheOutdoorTemperatureAndTheTimePartTheHour()
        {
            var power2 = new Function2Power(Polynomial(), Polynomial());
            power2.CoefficientsFromArray(new double[] { 0, 1, 0, 0, 0, 100, 0, 0, 0, 0 });
            // The polynomial set to x receives 3, the second argument, and the other one is the
            // constant 100, giving 103.
            Assert.Equal(103, power2.Evaluate(7, 3), 12);
            Assert.Equal(103, power2.DeepCopy().Evaluate(7, 3), 12);

            var power3 = new Function3Power(Polynomial(), Polynomial(), Polynomial());
            power3.CoefficientsFromArray(new double[] { 0, 1, 0, 0, 0, 10, 0, 0, 0, 0, 0, 1, 0, 0, 0 });
            // The same coefficients give 13 on a free day and 10 on a working day, and a deep copy
            // keeps them.
            Assert.Equal(13, power3.Evaluate(7, 3, DayCategory.Free), 12);
            Assert.Equal(10, power3.DeepCopy().Evaluate(7, 3, DayCategory.Working), 12);
        }

        [Fact]
        public void FitnessIsTheRmseInsideTheBoundsMaxValueOutsideAndThrowsOnAWrongLength()
        {
            var mins = Enumerable.Repeat(-1.0, 15).ToArray();
            var maxs = Enumerable.Repeat(20.0, 15).ToArray();
            var items = new[]
            {
                new PowerItem { HourOfDay = 1, OutdoorTemperature = 1, DayCategory = DayCategory.Free, Power = 11 },
                new PowerItem { HourOfDay = 0, OutdoorTemperature = 1, DayCategory = DayCategory.Working, Power = 4 },
            };
            var fitness2 = new Fitness2Power(mins, maxs, items, new Function2Power(Polynomial(), Polynomial()));
            var fitness3 = new Fitness3Power(mins, maxs, items, new Function3Power(Polynomial(), Polynomial(), Polynomial()));

            // With both polynomials equal to x, the items predict 1 + 1 = 2 and 0 + 1 = 1 against
            // powers 11 and 4. That gives errors 9 and 3, and an RMSE of √((81 + 9) / 2).
            Assert.Equal(Math.Sqrt((9 * 9 + 3 * 3) / 2.0), fitness2.Evaluate(new double[] { 0, 1, 0, 0, 0, 0, 1, 0, 0, 0 }), 12);
            Assert.Equal(Math.Sqrt(9 / 2.0), fitness3.Evaluate(new double[] { 0, 1, 0, 0, 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0 }), 12);

            // Any element beyond its bound gives double.MaxValue: 21 is above 20, and -2, the last
            // of the ten elements left after Skip(5), is below -1.
            var outside = new double[15];
            outside[14] = 21;
            Assert.Equal(double.MaxValue, fitness3.Evaluate(outside));
            outside[14] = -2;
            Assert.Equal(double.MaxValue, fitness2.Evaluate(outside.Skip(5).ToArray()));

            // A position whose length differs from the model's, 9 for ten coefficients or 16 for
            // fifteen, throws Exception itself, since Assert.Throws needs the exact type.
            Assert.Throws<Exception>(() => fitness2.Evaluate(new double[9]));
            Assert.Throws<Exception>(() => fitness3.Evaluate(new double[16]));
        }
    }
}
