/*
 * Stand-in for Excel's Range.Offset[rowOffset, columnOffset]: the cell that lies so many rows and
 * columns from a range.
 */
namespace Microsoft.Office.Interop.Excel
{
    public class RangeOffset
    {
        private readonly Range origin;

        internal RangeOffset(Range origin)
        {
            this.origin = origin;
        }

        public Range this[int rowOffset, int columnOffset]
        {
            get { return origin[rowOffset + 1, columnOffset + 1]; }
        }
    }
}
