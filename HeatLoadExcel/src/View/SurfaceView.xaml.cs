using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

using HeatLoadExcel.ViewModel;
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
            DataContextChanged += (sender, e) => ((DeltaHotViewModel)e.NewValue).PropertyChanged += DeltaHotViewModel_PropertyChanged;
        }

        /// <summary>
        /// Shows the surfaces of the view model that a load of the DeltaHotViewModel creates
        /// </summary>
        private void DeltaHotViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SurfacesViewModel") return;

            SurfacesViewModel surfaces = ((DeltaHotViewModel)sender).SurfacesViewModel;
            surfaces.PropertyChanged += (o, args) =>
            {
                if (args.PropertyName == "SurfacesModel3DCollection")
                    topModelVisual3D.Children = surfaces.SurfacesModel3DCollection;
            };
        }
    }
}
