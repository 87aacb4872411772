/*
 * Does Excel's part and no more: opens a workbook folder (the sample by default) in the Excel
 * stand-in, creates the add-in with it and calls its startup. WPF: runs on Windows.
 */
using System;
using System.IO;
using HeatLoadExcel;

namespace HeatLoadExcelExample
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string workbookFolder = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Workbook");
            var application = new System.Windows.Application();

            var addIn = new ThisAddIn(new Microsoft.Office.Interop.Excel.Application(workbookFolder, "Settings"));
            addIn.ThisAddIn_Startup(addIn, EventArgs.Empty);
            application.Run();
        }
    }
}
