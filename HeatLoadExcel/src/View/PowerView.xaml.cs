/*
 * Code-behind that only loads the XAML of the power fit's view.
 */
using System.Windows.Controls;

namespace HeatLoadExcel.View
{
    public partial class PowerView : UserControl
    {
        public PowerView()
        {
            InitializeComponent();
        }
    }
}
