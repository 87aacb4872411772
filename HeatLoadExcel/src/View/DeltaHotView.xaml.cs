/*
 * Code-behind for a view with load and save buttons; it only loads its XAML.
 */
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace HeatLoadExcel.View
{
    /// <summary>
    /// Interakční logika pro DeltaHotView.xaml
    /// </summary>
    public partial class DeltaHotView : UserControl
    {
        public DeltaHotView()
        {
            this.InitializeComponent();
        }
    }
}
