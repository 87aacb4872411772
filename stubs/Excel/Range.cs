/*
 * Stand-in for an Excel range, here one cell of a worksheet, or the whole sheet as seen from its
 * top-left cell (Cells).
 */
using System;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row;
        private readonly int column;

        internal Range(Worksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        public Range this[int rowIndex, int columnIndex]
        {
            get { return new Range(sheet, row + rowIndex - 1, column + columnIndex - 1); }
        }

        public RangeOffset Offset
        {
            get { return new RangeOffset(this); }
        }

        public object Value2
        {
            get
            {
                object value;
                return sheet.Values.TryGetValue(Tuple.Create(row, column), out value) ? value : null;
            }
            set { sheet.Values[Tuple.Create(row, column)] = value; }
        }

        /// <summary>
        /// Finds the first cell, by rows after the top-left one, whose whole text matches What,
        /// case-insensitively, as Excel does by default; null when none does.
        /// </summary>
        public Range Find(object What, object After, object LookIn, object LookAt, object SearchOrder, XlSearchDirection SearchDirection, object MatchCase, object MatchByte)
        {
            var matches = sheet.Values
                .Where(c => c.Key.Item1 >= row && c.Key.Item2 >= column && string.Equals(c.Value as string, What as string, StringComparison.OrdinalIgnoreCase))
                .Select(c => c.Key)
                .OrderBy(k => k.Item1 == row && k.Item2 == column)
                .ToList();
            return matches.Count == 0 ? null : new Range(sheet, matches[0].Item1, matches[0].Item2);
        }
    }
}
