using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using HeatLoadExcel.Common;
using HeatLoadExcel.View;
using Excel = Microsoft.Office.Interop.Excel;

namespace HeatLoadExcel
{
    /// <summary>
    /// The add-in: it holds the Excel application that the host gives it
    /// </summary>
    public class ThisAddIn
    {
        public Excel.Application Application { get; private set; }

        public ThisAddIn(Excel.Application application)
        {
            Application = application;
            Globals.ThisAddIn = this;
        }

        /// <summary>
        /// Called by the host once the add-in is loaded: shows the views, a tab each, on their view models
        /// </summary>
        public void ThisAddIn_Startup(object sender, EventArgs e)
        {
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            var tabs = new TabControl();
            tabs.Items.Add(new TabItem { Header = "Power", Content = new PowerView { DataContext = MyResources.PowerViewModel } });
            tabs.Items.Add(new TabItem { Header = "Prediction", Content = new PredictionView { DataContext = MyResources.PredictionViewModel } });
            tabs.Items.Add(new TabItem { Header = "Heat exchanger", Content = new DeltaHotView { DataContext = MyResources.DeltaHotViewModel } });
            tabs.Items.Add(new TabItem { Header = "Surfaces", Content = new SurfaceView { DataContext = MyResources.DeltaHotViewModel } });
            tabs.Items.Add(new TabItem { Header = "Sliders", Content = new SlidersView() });
            new Window { Title = "HeatLoad", Content = tabs }.Show();
        }
    }
}
