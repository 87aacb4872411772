/*
 * Reads heat-load inputs from the open Excel workbook and writes fitted coefficients and result
 * tables back to it. Measurement rows and holiday dates are read on first use into two cached
 * lists, which later calls share until ResetMeasuremets or Refresh clears them. Constants are
 * found through a label cell of the form "component.name", whose value sits in the cell to its
 * right. GetPowerFunction combines such values into a Function3Power from one time-dependent part
 * per day category and one temperature-dependent part.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using HeatLoadLibrary.Function;
using HeatLoadLibrary.DataClass;
using HeatLoadLibrary.Static;

namespace HeatLoadExcel.Service
{
    /// <summary>
    /// Excel service
    /// </summary>
    internal sealed partial class ExcelService : ICalendarService, IMeasurementService, ICoefficientService, IPredictionService, IWeatherPredicitionService
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ExcelService()
        {
        }

        /// <summary>
        /// Cache of every measurement row; null means not yet loaded, and it is filled by
        /// LoadAllMeasurements and cleared by ResetMeasuremets.
        /// </summary>
        private List<Measurement> measurements = null;

        /// <summary>
        /// Reads six columns per row and throws on the first cell whose type does not match, so one
        /// bad cell stops the whole load.
        /// </summary>
        private void LoadAllMeasurements()
        {
            var o = ReadValuesFromCells("Measurements", 6);

            var n = o.GetLength(0);

            var result = new List<Measurement>();

            // The cell array is indexed from 1 in both dimensions, so rows run 1 to n and columns
            // 1 to 6.
            for (int i = 1; i <= n; i++)
            {
                var z = new Measurement();

                // Excel stores dates as OLE Automation serial numbers, where the fraction is the
                // time of day, so a date cell arrives here as a double.
                if (o[i, 1] is double) z.DateTime = DateTime.FromOADate((double)o[i, 1]);
                else throw new Exception();

                // The text must exactly match a DayCategory member name; otherwise Enum.Parse
                // throws.
                if (o[i, 2] is string) z.DayCategory = (DayCategory)Enum.Parse(typeof(DayCategory), (string)o[i, 2]);
                else throw new Exception();

                if (o[i, 3] is double) z.OutdoorTemperature = (double)o[i, 3];
                else throw new Exception();

                if (o[i, 4] is double) z.SuppliedTemperature = (double)o[i, 4];
                else throw new Exception();

                if (o[i, 5] is double) z.ReturnedTemperature = (double)o[i, 5];
                else throw new Exception();

                if (o[i, 6] is double)
                    z.HotFlow = HeatMath.ConvertKgPerSec2TonPerHour((double)o[i, 6]);
                else throw new Exception("Conversion Error.");

                result.Add(z);
            }

            // The cache is replaced only after every row has parsed, so a failed load leaves it
            // null and the next call tries again.
            measurements = result;
        }

        /// <summary>
        /// Holiday cache; it stays null when no valid list could be read.
        /// </summary>
        private List<DateTime> hollidays = null;

        /// <summary>
        /// Returns null at the first cell that is not a date number, discarding the dates already
        /// collected, so one blank or text cell disables every holiday.
        /// </summary>
        private List<DateTime> GetHolidays()
        {
            var o = ReadValuesFromCells("Holidays", 1);

            var n = o.GetLength(0);

            var result = new List<DateTime>();

            for (int i = 0; i < n; i++)
            {
                if (o[i + 1, 1] is double)
                {
                    var date = DateTime.FromOADate((double)o[i + 1, 1]);

                    result.Add(date);
                }
                else { return null; }
            }

            return result;
        }




        #region ICalendarService

        /// <summary>
        /// Clears only the holiday cache; the next GetDayCategory call reads the sheet again, and
        /// measurements are not affected.
        /// </summary>
        public void Refresh()
        {
            hollidays = null;
        }

        /// <summary>
        /// Weekends are checked before holidays. A Saturday is Free whether or not it is listed,
        /// and a listed Wednesday is Free. Holidays are compared by Date, so the time of day is
        /// ignored.
        /// </summary>
        public DayCategory GetDayCategory(DateTime dateTime)
        {
            if (hollidays == null)
            {
                hollidays = GetHolidays();
            }

            if (dateTime.DayOfWeek == DayOfWeek.Saturday || dateTime.DayOfWeek == DayOfWeek.Sunday) return DayCategory.Free;
            // The null check covers an unreadable holiday sheet, where every weekday counts as
            // Working; in that case the sheet is read again on every call.
            if (hollidays != null && hollidays.Any(o => o.Date == dateTime.Date)) return DayCategory.Free;
            else return DayCategory.Working;
        }

        #endregion

        #region IMeasurementService

        public void ResetMeasuremets()
        {
            this.measurements = null;
        }

        /// <summary>
        /// Both bounds are inclusive, and each call returns a new list filtered from the cache.
        /// </summary>
        public List<Measurement> GetMeasurements(DateTime from, DateTime to)
        {
            if (measurements == null)
            {
                LoadAllMeasurements();
            }
            return measurements.Where(o => o.DateTime >= from && o.DateTime <= to).ToList();
        }
        #endregion

        #region ICoefficientService
        /// <summary>
        /// An ID that matches no case leaves the corresponding part null when it is passed to
        /// Function3Power.
        /// </summary>
        public Function3Power GetPowerFunction(string TimeFunctionID, string TemperatureFunctionID)
        {
            IFunction1 temperatureDependent = null;
            IFunction1 timeDependentWorking = null;
            IFunction1 timeDependentFree = null;

            switch (TimeFunctionID)
            {
                case "TimeEgh":

                    // The single h0 constant is shared by all four Egh functions, working and
                    // free.
                    var h0 = GetDoubleConstantCoefficient("time", "h0");

                    var egh1w = GetFunctionVariableCoefficients("time", "egh1", Function1Egh.NamesStatic, DayCategory.Working);
                    var egh2w = GetFunctionVariableCoefficients("time", "egh2", Function1Egh.NamesStatic, DayCategory.Working);
                    var egh1_w = new Function1Egh(h0, new BindableCoefficients("egh1 working", egh1w));
                    var egh2_w = new Function1Egh(h0, new BindableCoefficients("egh2 working", egh2w));
                    timeDependentWorking = new Function1TimeEgh("egh working", egh1_w, egh2_w);

                    var egh1f = GetFunctionVariableCoefficients("time", "egh1", Function1Egh.NamesStatic, DayCategory.Free);
                    var egh2f = GetFunctionVariableCoefficients("time", "egh2", Function1Egh.NamesStatic, DayCategory.Free);
                    var egh1_f = new Function1Egh(h0, new BindableCoefficients("egh1 free", egh1f));
                    var egh2_f = new Function1Egh(h0, new BindableCoefficients("egh2 free", egh2f));
                    timeDependentFree = new Function1TimeEgh("egh free", egh1_f, egh2_f);

                    break;

                case "HourlyParameters":

                    var w_coef = GetFunctionVariableCoefficients("time", "hour", Function1HourlyParameters.NamesStatic, DayCategory.Working);
                    timeDependentWorking = new Function1HourlyParameters("hp working", new BindableCoefficients("hp working", w_coef));

                    var f_coef = GetFunctionVariableCoefficients("time", "hour", Function1HourlyParameters.NamesStatic, DayCategory.Free);
                    timeDependentFree = new Function1HourlyParameters("hp free", new BindableCoefficients("hp free", f_coef));

                    break;
            }

            switch (TemperatureFunctionID)
            {
                case "Glc":
                    // Temperature coefficients are always read with the Working category, so the
                    // temperature part does not differ between working and free days.
                    var glc = GetFunctionVariableCoefficients("temperature", "glc", Function1Glc.NamesStatic, DayCategory.Working);
                    temperatureDependent = new Function1Glc(new BindableCoefficients("glc", glc));
                    break;

                case "Polynomial4":
                    var p4 = GetFunctionVariableCoefficients("temperature", "p4", Function1Polynomial4.NamesStatic, DayCategory.Working);
                    temperatureDependent = new Function1Polynomial4(new BindableCoefficients("p4", p4));
                    break;

                case "PiecewiseLinear":

                    var coef_pcl = GetFunctionVariableCoefficients("temperature", "pcl", FunctionPiecewiseLinear.NamesStatic, DayCategory.Working);
                    // The six constants a0 to a5 are passed as a fixed array alongside the
                    // variable coefficients read under "pcl".
                    temperatureDependent = new FunctionPiecewiseLinear(
                        new double[]
                        {
                            GetDoubleConstantCoefficient("temperature", "a0"),
                            GetDoubleConstantCoefficient("temperature", "a1"),
                            GetDoubleConstantCoefficient("temperature", "a2"),
                            GetDoubleConstantCoefficient("temperature", "a3"),
                            GetDoubleConstantCoefficient("temperature", "a4"),
                            GetDoubleConstantCoefficient("temperature", "a5")
                        },
                        new BindableCoefficients("pcl", coef_pcl)
                    );
                    break;
            }

            var f3p = new Function3Power(temperatureDependent, timeDependentFree, timeDependentWorking);

            // Runs after all parts are built, so the composite receives values collected from the
            // coefficient sets of its own parts.
            f3p.CoefficientsFromArray(Helpers.GetValues(f3p.BindableCoefficientsList));

            return f3p;
        }

        /// <summary>
        /// Looks up the label, for example "time.h0", and reads the cell one column to its right.
        /// An empty or text cell makes the double cast throw, and the exception is rethrown to the
        /// caller.
        /// </summary>
        public double GetDoubleConstantCoefficient(string componentName, string coefficientName)
        {
            string txt = $"{componentName}.{coefficientName}";

            Range range = FindCell(txt).Offset[0, 1];
            try
            {
                return (double)range.Value2;
            }
            catch (Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Same lookup as the double version; a numeric cell makes the string cast throw.
        /// </summary>
        public string GetStringConstantCoefficient(string componentName, string coefficientName)
        {
            string txt = $"{componentName}.{coefficientName}";

            Range range = FindCell(txt).Offset[0, 1];
            try
            {
                return (string)range.Value2;
            }
            catch (Exception ex)
            { throw ex; }
        }



        /// <summary>
        /// Produces one coefficient per name, in the order of names, each read for the given
        /// component, function and day category.
        /// </summary>
        public List<VariableCoefficient> GetFunctionVariableCoefficients(string componentName, string functionName, IList<string> names, DayCategory dayCategory)
        {
            var result = names.Select(
                name => GetVariableCoefficient(componentName, functionName, name, dayCategory)).ToList();
            return result;
        }

        /// <summary>
        /// Each coefficient carries its own component, function, name and day category, so it is
        /// written back to the location it was read from.
        /// </summary>
        public void UpdateFunctionVariableCoefficients(IList<BindableCoefficients> functionCoefficientList)
        {
            foreach (var c in functionCoefficientList)
            {
                foreach (var v in c.Coefficients)
                {
                    UpdateVariableCoefficient(v.ComponentName, v.FunctionName, v.CoefficientName, v.DayCategory, v.Value);
                }
            }
        }
        #endregion

        #region IPredictionService
        /// <summary>
        /// Reads the start of the approximation period
        /// </summary>
        /// <returns>Start date of approximation</returns>
        public DateTime GetApproximationFrom()
        {
            // The label passed here is "approximation.From", with a capital F unlike the other
            // three period labels.
            var d = GetDoubleConstantCoefficient("approximation", "From");
            try
            {
                // FromOADate throws for serial values outside the range that DateTime accepts.
                return DateTime.FromOADate(d);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Reads the end of the approximation period
        /// </summary>
        /// <returns>End date of approximation</returns>
        public DateTime GetApproximationTo()
        {
            var d = GetDoubleConstantCoefficient("approximation", "to");
            try
            {
                return DateTime.FromOADate(d);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Reads the start of the prediction period
        /// </summary>
        /// <returns>Start date of prediction</returns>
        public DateTime GetPredictionFrom()
        {
            var d = GetDoubleConstantCoefficient("prediction", "from");
            try
            {
                return DateTime.FromOADate(d);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Reads the end of the prediction period
        /// </summary>
        /// <returns>End date of prediction</returns>
        public DateTime GetPredictionTo()
        {
            var d = GetDoubleConstantCoefficient("prediction", "to");
            try
            {
                return DateTime.FromOADate(d);
            }
            catch (Exception ex) { throw ex; }
        }

        #endregion


        #region IWeatherPredicitionService

        public double GetSuppliedTemperature(DateTime dateTime)
        {
            if (measurements == null)
            {
                LoadAllMeasurements();
            }
            // Requires an exact timestamp match; First throws InvalidOperationException when no
            // row has that time.
            return measurements.Where(o => o.DateTime == dateTime).First().SuppliedTemperature;
        }

        public double GetOutDoorTemperature(DateTime dateTime)
        {
            if (measurements == null)
            {
                LoadAllMeasurements();
            }
            // Picks the row nearest in absolute time. Because OrderBy is stable, a tie goes to the
            // earlier row, so rows 1 hour before and 1 hour after resolve to whichever comes first
            // in the list. An empty list makes First throw.
            return measurements.OrderBy(o => (o.DateTime - dateTime).Duration()).First().OutdoorTemperature;
        }

        #endregion



        /// <summary>
        /// Finds a worksheet by its name
        /// </summary>
        /// <param name="sheetName">Name of sheet</param>
        private Worksheet FindSheetByName(string sheetName)
        {
            // Application.Sheets refers to the sheets of the active workbook.
            var sheets = Globals.ThisAddIn.Application.Sheets;
            Worksheet sheet = null;
            foreach (Worksheet ws in sheets)
            {
                // The name comparison is exact and case-sensitive, and null is returned when no
                // sheet matches.
                if (sheetName.Equals(ws.Name))
                {
                    sheet = ws;
                    break;
                }
            }
            return sheet;
        }
        /// <summary>
        /// Create a new list in excel
        /// </summary>
        /// <param name="sheetName">Name of new list</param>
        /// <param name="results">Results</param>
        /// <param name="columnsCaptions">Names of columns</param>
        internal void CreateNewList(string sheetName, List<double[]> results, List<string> columnsCaptions)
        {
            // Nothing is written for a null or empty result list.
            if (results is null || results.Count() == 0) { return; }

            int rn = results.Count();
            // The column count comes from the first row only.
            int cn = results.First().Count();
            // One extra row is reserved at index 0 for the column captions.
            object[,] objResult = new object[rn + 1, cn];

            int i = 0;
            // Captions fill row 0; if there are fewer captions than columns, the remaining header
            // cells stay null.
            while (i < columnsCaptions.Count)
            {
                objResult[0, i] = columnsCaptions[i];
                i++;
            }

            for (int j = 0; j < rn; j++)
            {
                i = 0;
                while (i < cn)
                {
                    // Data rows are shifted down by one so they start below the caption row.
                    objResult[j + 1, i] = results[j][i];
                    i++;
                }
            }
            writeResultsToSheet(sheetName, objResult);
        }
    }
}
