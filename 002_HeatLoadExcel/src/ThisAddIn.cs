using Excel = Microsoft.Office.Interop.Excel;

namespace HeatLoadExcel
{
    /// <summary>
    /// The add-in: it holds the Excel application that the host gives it
    /// </summary>
    public class ThisAddIn
    {
        public Excel.Application Application { get; private set; }

        public ThisAddIn(Excel.Application application)
        {
            Application = application;
            Globals.ThisAddIn = this;
        }
    }
}
