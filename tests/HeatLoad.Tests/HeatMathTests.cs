/*
 * Checks HeatMath's formulas and its delay search against hand-computed values. Power(2, 80, 50)
 * is 4.18·2·30 = 250.8, and DeltaHot turns it back into the 30-degree difference. With hot-in 2,
 * power 3 and all coefficients 1, the approximations give 19, 2 − 19 = −17 and 3/(4.18·19).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Static;
using Xunit;

namespace HeatLoad.Tests
{
    public class HeatMathTests
    {
        [Fact]
        public void PowerAndTheExchangerApproximationsFollowTheirFormulas()
        {
            Assert.Equal(4.18 * 2 * 30, HeatMath.Power(2, 80, 50), 3);
            Assert.Equal(30, HeatMath.DeltaHot(HeatMath.Power(2, 80, 50), 2), 9);
            Assert.Equal(1 + 2 + 4 + 3 + 9, HeatMath.DeltaHotApproximation(2, 3, 1, 1, 1, 1, 1), 12);
            Assert.Equal(2 - 19, HeatMath.HotOutApproximation(2, 3, 1, 1, 1, 1, 1), 12);
            Assert.Equal(3 / (4.18 * 19), HeatMath.HotFlowApproximation(2, 3, 1, 1, 1, 1, 1), 6);
            Assert.Equal(3.6, HeatMath.ConvertKgPerSec2TonPerHour(1), 12);
        }

        [Fact]
        public void DelaysWalkTheHoursUntilTheFlowFillsRAndStopAtTheEnds()
        {
            var start = new DateTime(2026, 1, 1);
            // Eight hourly measurements, each with flow 1, and predictions at the same hours with
            // flow 2.
            var measurements = Enumerable.Range(0, 8).Select(i => new Measurement { DateTime = start.AddHours(i), HotFlow = 1 }).ToList();
            var predictions = measurements.Select(m => new Prediction { DateTime = m.DateTime, HotFlow = 2 }).ToList();

            // With flow 1, R = 3 moves three hours forward from index 0 and R = 100 stops at index
            // 6. Backward from index 5, R = 2 reaches index 3, R = 100 stops at 0, and R = 0 stays
            // at 5.
            Assert.Equal(3, HeatMath.ForwardDelay(3, 0, measurements));
            Assert.Equal(6, HeatMath.ForwardDelay(100, 0, measurements));
            Assert.Equal(3, HeatMath.BackwardDelay(2, 5, measurements));
            Assert.Equal(0, HeatMath.BackwardDelay(100, 5, measurements));
            Assert.Equal(5, HeatMath.BackwardDelay(0, 5, measurements));

            // Flow 2 fills R sooner: forward gives index 2 instead of 3, and backward gives 4
            // instead of 3.
            Assert.Equal(2, HeatMath.ForwardDelay(3, 0, predictions));
            Assert.Equal(4, HeatMath.BackwardDelay(2, 5, predictions));
        }
    }
}
