/*
 * Stand-in for an Excel worksheet: its cells are kept in memory, keyed by their 1-based row and
 * column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        private static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm", "yyyy-MM-dd" };

        private readonly Application application;
        internal readonly SortedDictionary<Tuple<int, int>, object> Values = new SortedDictionary<Tuple<int, int>, object>();

        /// <summary>
        /// Any name is taken here, including one that another sheet already has, unlike Excel,
        /// which raises an error for a duplicate or invalid sheet name.
        /// </summary>
        public string Name { get; set; }

        public Range Cells
        {
            get { return new Range(this, 1, 1); }
        }

        internal Worksheet(Application application, string name)
        {
            this.application = application;
            Name = name;
        }

        public void Activate()
        {
            application.ActiveSheet = this;
        }

        internal void Load(string[] lines)
        {
            for (int row = 0; row < lines.Length; row++)
            {
                string[] cells = lines[row].Split(',');
                for (int column = 0; column < cells.Length; column++)
                    Values[Tuple.Create(row + 1, column + 1)] = Parse(cells[column].Trim());
            }
        }

        private static object Parse(string text)
        {
            double number;
            DateTime date;
            if (text.Length == 0)
                return null;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            if (DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date.ToOADate();
            return text;
        }
    }
}
