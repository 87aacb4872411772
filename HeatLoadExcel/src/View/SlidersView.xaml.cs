/*
 * Code-behind that only loads the XAML of a view holding an empty grid.
 */
using System.Windows.Controls;

namespace HeatLoadExcel.View
{
    /// <summary>
    /// Interakční logika pro SlidersView.xaml
    /// </summary>
    public partial class SlidersView : UserControl
    {
        public SlidersView()
        {
            InitializeComponent();
        }
    }
}
