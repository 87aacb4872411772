/*
 * Stand-in for Excel's Application, the host program of the add-in. It opens a workbook from a
 * folder that holds one CSV file a sheet, named after the sheet, and keeps it in memory. A cell
 * that reads as a number becomes a double, one that reads as a date (yyyy-MM-dd HH:mm or
 * yyyy-MM-dd) its serial number, as Excel stores dates, any other a string.
 */
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Sheets Sheets { get; private set; }

        public object ActiveSheet { get; internal set; }

        public Range Cells
        {
            get { return ((Worksheet)ActiveSheet).Cells; }
        }

        public Application(string workbookFolder, string activeSheetName)
        {
            Sheets = new Sheets(this);
            foreach (string file in Directory.GetFiles(workbookFolder, "*.csv").OrderBy(f => f))
            {
                var sheet = new Worksheet(this, Path.GetFileNameWithoutExtension(file));
                sheet.Load(File.ReadAllLines(file));
                Sheets.Append(sheet);
            }
            ActiveSheet = Sheets.Cast<Worksheet>().FirstOrDefault(s => s.Name == activeSheetName);
        }
    }
}
