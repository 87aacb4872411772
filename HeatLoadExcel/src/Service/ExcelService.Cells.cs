using Microsoft.Office.Interop.Excel;
using System;

using HeatLoadLibrary.DataClass;

namespace HeatLoadExcel.Service
{
    /// <summary>
    /// Excel service: cells of the workbook
    /// </summary>
    internal sealed partial class ExcelService
    {
        /// <summary>
        /// Reads the rows under the header row of a sheet, down to the first row with an empty first cell
        /// </summary>
        /// <param name="sheetName">Name of sheet</param>
        /// <param name="columns">Number of columns</param>
        /// <returns>Values as Excel gives them, in a 1-based array</returns>
        private object[,] ReadValuesFromCells(string sheetName, int columns)
        {
            Worksheet sheet = FindSheetByName(sheetName);
            if (sheet is null) throw new Exception($"No sheet {sheetName}.");

            int rows = 0;
            while (((Range)sheet.Cells[rows + 2, 1]).Value2 != null) rows++;

            var result = (object[,])Array.CreateInstance(typeof(object), new[] { rows, columns }, new[] { 1, 1 });
            for (int i = 1; i <= rows; i++)
                for (int j = 1; j <= columns; j++)
                    result[i, j] = ((Range)sheet.Cells[i + 1, j]).Value2;
            return result;
        }

        /// <summary>
        /// Writes results into a new sheet, then returns to the active sheet
        /// </summary>
        /// <param name="sheetName">Name of new sheet</param>
        /// <param name="results">Rows of values, captions in the first one</param>
        private void writeResultsToSheet(string sheetName, object[,] results)
        {
            var active = (Worksheet)Globals.ThisAddIn.Application.ActiveSheet;
            var sheet = (Worksheet)Globals.ThisAddIn.Application.Sheets.Add();
            sheet.Name = sheetName;
            for (int i = 0; i < results.GetLength(0); i++)
                for (int j = 0; j < results.GetLength(1); j++)
                    ((Range)sheet.Cells[i + 1, j + 1]).Value2 = results[i, j];
            active.Activate();
        }

        public VariableCoefficient GetVariableCoefficient(string componentName, string functionName, string coefficientName, DayCategory dayCategory)
        {
            Range range = FindCell($"{componentName}.{functionName}.{coefficientName}.{dayCategory}");
            return new VariableCoefficient(componentName, functionName, coefficientName, dayCategory,
                (double)range.Offset[0, 1].Value2, (double)range.Offset[0, 2].Value2, (double)range.Offset[0, 3].Value2);
        }

        public void UpdateVariableCoefficient(string componentName, string functionName, string coefficientName, DayCategory dayCategory, double value)
        {
            FindCell($"{componentName}.{functionName}.{coefficientName}.{dayCategory}").Offset[0, 3].Value2 = value;
        }

        public void UpdateConstantCoefficient(string componentName, string coefficientName, double value)
        {
            FindCell($"{componentName}.{coefficientName}").Offset[0, 1].Value2 = value;
        }

        /// <summary>
        /// Finds the cell that holds a coefficient's name on the active sheet
        /// </summary>
        private Range FindCell(string txt)
        {
            if (Globals.ThisAddIn.Application.ActiveSheet is null) throw new Exception("No active sheet.");

            Range range = Globals.ThisAddIn.Application.Cells.Find(txt, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing);
            if (range is null) throw new Exception("Empty range.");
            return range;
        }
    }
}
