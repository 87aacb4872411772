/*
 * Builds every view model once, wires them to one shared ExcelService and one
 * LocalOptimizationService, and exposes them as read-only properties. Views bound to the same
 * locator therefore share the same instances.
 */
using HeatLoadExcel.Service;
using HeatLoadExcel.Model;
using HeatLoadExcel.ViewModel;

namespace HeatLoadExcel.Common
{
	public class ViewModelLocator
	{
		private DeltaHotViewModel deltaHotViewModel;
		private PowerViewModel powerViewModel;
		private PredictionViewModel predictionViewModel;
		private PreferencesViewModel preferencesViewModel;
		private MainViewModel mainViewModel;

		public ViewModelLocator()
		{
			// This single ExcelService fills every service parameter, so all view models and the
			// optimization service work through the same object.
			ExcelService excelService = new ExcelService();
			PreferencesModel preferencesModel = new PreferencesModel();
			LocalOptimizationService optimizationService = new LocalOptimizationService(excelService,excelService);
			deltaHotViewModel = new DeltaHotViewModel(excelService, excelService, excelService);
			powerViewModel = new PowerViewModel(excelService, excelService, excelService, optimizationService);
			predictionViewModel = new PredictionViewModel(excelService, excelService, excelService, excelService, excelService);
			preferencesViewModel = new PreferencesViewModel(preferencesModel);
			// MainViewModel captures the current synchronization context, so the locator itself
			// must be created on the UI thread.
			mainViewModel = new MainViewModel();
		}

		public PowerViewModel PowerViewModel
		{
			get { return powerViewModel; }
		}
		public PredictionViewModel PredictionViewModel
		{
			get { return predictionViewModel; }
		}
		public PreferencesViewModel PreferencesViewModel
		{
			get { return preferencesViewModel; }
		}
		public MainViewModel MainViewModel
		{
			get { return mainViewModel; }
		}
		public DeltaHotViewModel DeltaHotViewModel
		{
			get { return deltaHotViewModel; }
		}
	}
}
