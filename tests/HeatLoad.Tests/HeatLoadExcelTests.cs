/*
 * Drives the add-in's view models against the workbook folder beside the test assembly. xUnit
 * builds a new instance per test, so the constructor opens a fresh Application, creates ThisAddIn
 * and then a ViewModelLocator before each test. Tests change settings cells found through Setting,
 * run the load, start or save commands, and check the resulting series or the thrown message.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using HeatLoadExcel;
using HeatLoadExcel.Common;
using Microsoft.Office.Interop.Excel;
using OxyPlot.Axes;
using Xunit;

namespace HeatLoad.Tests
{
    /// <summary>
    /// The add-in on the sample workbook, opened in the Excel stand-in. One class, so that its tests,
    /// which share Globals.ThisAddIn, run one at a time.
    /// </summary>
    public class HeatLoadExcelTests
    {
        /// <summary>
        /// Each test instance gets its own Application on the Workbook folder, so edits made by one
        /// test do not reach the next.
        /// </summary>
        private readonly Application excel = new Application(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Workbook"), "Settings");
        private readonly ViewModelLocator locator;

        public HeatLoadExcelTests()
        {
            // The instance is not kept; it only has to exist before the locator below is created.
            new ThisAddIn(excel);
            // The locator wants the synchronization context of the thread that shows the views.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            locator = new ViewModelLocator();
        }

        /// <summary>
        /// Finds the first cell holding name, searching forward, and returns the cell column places
        /// to its right. Column 0 is the name cell itself, 1 the next cell, and 3 the cell three
        /// columns over.
        /// </summary>
        private Range Setting(string name, int column = 1)
        {
            return excel.Cells.Find(name, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing).Offset[0, column];
        }

        [Fact]
        public void PredictionFillsThePredictionPeriodAndFreeDaysFollowTheFreeDayFunction()
        {
            var prediction = locator.PredictionViewModel;
            // HourlyParameters makes the load use the per-hour settings that the loop below
            // changes.
            Setting("power.TimeFunctionID").Value2 = "HourlyParameters";
            prediction.CommandLoad.Execute(null);
            var before = prediction.PowerPredictionSeries;
            for (int hour = 0; hour < 24; hour++)
                Setting($"time.hour.{hour}.Free", 3).Value2 = (double)Setting($"time.hour.{hour}.Free", 3).Value2 + 1000;

            prediction.CommandLoad.Execute(null);
            var after = prediction.PowerPredictionSeries;

            // Point X values are turned back into dates, rounded to the minute.
            var dates = after.Select(p => DateTimeAxis.ToDateTime(p.X, TimeSpan.FromMinutes(1))).ToArray();
            Assert.Equal(new DateTime(2026, 1, 18, 23, 0, 0), dates.Last());
            Assert.Contains(new DateTime(2026, 1, 15), dates);
            Assert.All(dates.Skip(1).Zip(dates, (next, previous) => next - previous), step => Assert.Equal(TimeSpan.FromHours(1), step));
            Assert.All(prediction.HotOutPredictionSeries.Concat(prediction.ReturnedTemperaturePredictionSeries), p => Assert.InRange(p.Y, 30, 90));
            // Points dated on or after the 16th rise by exactly 1000 (to six decimals), while
            // earlier points stay the same. This shows that only those days use the free-day
            // values.
            for (int i = 0; i < dates.Length; i++)
                Assert.Equal(dates[i].Day >= 16 ? 1000 : 0, after[i].Y - before[i].Y, 6);
        }

        [Fact]
        public void PowerFitLowersTheFitnessToTheEndAndSavesTheFittedCoefficients()
        {
            var power = locator.PowerViewModel;
            var finished = new ManualResetEventSlim();
            double firstFitness = double.NaN;
            // The first Progress notification stores BestFitness as the baseline. Progress at 100
            // or more ends the wait.
            power.PropertyChanged += (o, e) =>
            {
                if (e.PropertyName != "Progress") return;
                if (double.IsNaN(firstFitness)) firstFitness = power.BestFitness;
                if (power.Progress >= 100) finished.Set();
            };

            power.CommandLoad.Execute(null);
            Assert.Equal(power.PowerSeries.Length, power.PowerApproximationSeries.Length);
            power.CommandStart.Execute(null);
            // Gives the fit at most two minutes before the test fails.
            Assert.True(finished.Wait(TimeSpan.FromMinutes(2)));
            Thread.Sleep(200);
            Assert.True(power.BestFitness < firstFitness, $"{firstFitness} -> {power.BestFitness}");
            var fitted = power.PowerApproximationSeries.Select(p => p.Y).ToArray();

            power.CommandSave.Execute(null);
            // After the save, the Kk working-day coefficient cell no longer holds 90000.0.
            Assert.NotEqual(90000.0, Setting("temperature.glc.Kk.Working", 3).Value2);
            power.CommandLoad.Execute(null);

            // The reload reads the saved coefficients back from the sheet, and must reproduce the
            // fitted curve within a relative tolerance of 1e-6.
            Assert.Equal(fitted, power.PowerApproximationSeries.Select(p => p.Y), new Tolerance());
        }

        [Fact]
        public void AMissingSettingOrATextInANumberColumnStopsTheLoad()
        {
            // With column 0 the label cell itself is renamed, so the load cannot find power.R and
            // throws "Empty range.".
            Setting("power.R", 0).Value2 = "power.radius";
            var error = Assert.Throws<Exception>(() => locator.PredictionViewModel.CommandLoad.Execute(null));
            Assert.Equal("Empty range.", error.Message);

            // Restores the label so that only the text in a numeric measurement cell causes the
            // second failure.
            Setting("power.radius", 0).Value2 = "power.R";
            var measurements = excel.Sheets.Cast<Worksheet>().Single(s => s.Name == "Measurements");
            measurements.Cells[3, 6].Value2 = "n/a";
            error = Assert.Throws<Exception>(() => locator.PredictionViewModel.CommandLoad.Execute(null));
            Assert.Equal("Conversion Error.", error.Message);
        }

        [Fact]
        public void PreferencesChangeTheModelAndNotify()
        {
            var preferences = MyResources.PreferencesViewModel;
            string changed = null;
            preferences.PropertyChanged += (o, e) => changed = e.PropertyName;

            // Gpu is the device type the preferences start with.
            Assert.Equal(Cloo.ComputeDeviceTypes.Gpu, preferences.ComputeDeviceType);
            preferences.UseOpenCL = true;

            Assert.Equal("UseOpenCL", changed);
            Assert.True(preferences.UseOpenCL);
        }

        /// <summary>
        /// Compares doubles within a relative tolerance of 1e-6 times the magnitude of x.
        /// GetHashCode returns 0 for every value, so hashing never splits two values and Equals
        /// alone decides.
        /// </summary>
        private class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double x, double y) { return Math.Abs(x - y) < 1e-6 * Math.Abs(x); }

            public int GetHashCode(double obj) { return 0; }
        }
    }
}
