/*
 * Stand-in for Excel's XlSearchDirection.
 */
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSearchDirection
    {
        xlNext = 1,
    }
}
