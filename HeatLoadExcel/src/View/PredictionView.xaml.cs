/*
 * Code-behind that only loads the XAML of a view with a button, progress bar and list.
 */
using System.Windows.Controls;


namespace HeatLoadExcel.View
{
    /// <summary>
    /// Interakční logika pro PredictionView.xaml
    /// </summary>
    public partial class PredictionView : UserControl
    {
        public PredictionView()
        {
            this.InitializeComponent();
        }
    }       
}
