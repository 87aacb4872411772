using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

using HeatLoadLibrary.Static;

namespace HeatLoadExcel.View
{
    /// <summary>
    /// Surface view for excel window
    /// </summary>
    public partial class SurfaceView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SurfaceView()
        {
            InitializeComponent();
        }
    }
}
