/*
 * Stand-in for Excel's Sheets collection of the open workbook.
 */
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Sheets : IEnumerable
    {
        private readonly Application application;
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal Sheets(Application application)
        {
            this.application = application;
        }

        internal void Append(Worksheet sheet)
        {
            sheets.Add(sheet);
        }

        /// <summary>
        /// Adds an empty sheet and makes it the active one, as Excel does.
        /// </summary>
        public object Add()
        {
            var sheet = new Worksheet(application, "Sheet" + (sheets.Count + 1));
            sheets.Add(sheet);
            sheet.Activate();
            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return sheets.GetEnumerator();
        }
    }
}
