/*
 * Holds the state for running and cancelling long computations: a cancellation source and token, a
 * stopwatch, and the scheduler of the thread that creates the instance. Save and export helpers
 * route to shared routines, such as exporting the P table into a sheet named P_table.
 */
using System.Diagnostics;
using System.Threading;
using OxyPlot;
using OxyPlot.Axes;
using HeatLoadExcel.Common;
using HeatLoadExcel.Service;
using HeatLoadExcel.Model;
using HeatLoadLibrary;
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Threading.Tasks;
using System.Windows.Forms;
using HeatLoadLibrary.DataClass;

namespace HeatLoadExcel.ViewModel
{
	public class MainViewModel : NotifyPropertyBase
	{
		CancellationToken ct;
		private Stopwatch timer = new Stopwatch();
		private CancellationTokenSource tokenSource = null;
		/// <summary>
		/// Captured at construction, so the instance must be created on a thread with a
		/// synchronization context, such as the WPF UI thread. Otherwise
		/// FromCurrentSynchronizationContext throws InvalidOperationException.
		/// </summary>
		private TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();

		public MainViewModel()
		{
		}

		private bool SaveComputation1Results()
		{
			return true;
		}

		private bool SaveComputation2Results()
		{
			return false;
		}

		private void SaveComputation3Results()
		{
		}

		private void SavePredictedData()
		{
			CalculateAndSaveResults();
		}

		private void ExportPTable()
		{
			exportP_Table("P_table");
		}

		/// <summary>
		/// Cancels through tokenSource only when a source exists, and reports true even when
		/// nothing was running.
		/// </summary>
		private Boolean CancelComputation()
		{
			if (tokenSource != null)
				tokenSource.Cancel();
			return true;
		}

		private bool StartComputation1()
		{
			return true;
		}

		private void RunParallelComputation1(DateTime measurementsFrom, DateTime measurementsTo, DayCategory dayCategory)
		{
			
		}

		private bool StartComputation2()
		{
			return true;
		}

		private void RunParallelComputation2(DateTime measurementsFrom, DateTime measurementsTo)
		{
			
		}

		private void UpdateSurfaces(DateTime measurementsFrom, DateTime measurementsTo, DayCategory dayCategory)
		{
			
		}

		private void spustAproximaci2()
		{
			
		}

		private void dispatcherTimerAproximace3_Tick(object sender, EventArgs e)
		{
			
		}

		private void spustAproximaci3()
		{
			
		}

		private void CalculateAndSaveResults()
		{
		}
		

		private void button1_Click()
		{
			
		}

		private void exportP_Table(string sheetName)
		{
			
		}

		private void exportTex_Table(string sheetName)
		{			
		}

		private void exportH_Table(string sheetName)
		{
		}
	}
}
