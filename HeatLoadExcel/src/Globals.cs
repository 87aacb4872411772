namespace HeatLoadExcel
{
    /// <summary>
    /// The add-in as the host has created it, which VSTO would generate
    /// </summary>
    internal static class Globals
    {
        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
