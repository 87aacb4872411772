/*
 * Exposes four view models through static properties that forward to a single shared locator, so
 * every caller reading a given property gets whatever that one locator returns.
 */
using HeatLoadExcel.ViewModel;

namespace HeatLoadExcel.Common
{
    public static class MyResources
    {
        /// <summary>
        /// Created once when the class is first used and never replaced.
        /// </summary>
        static ViewModelLocator viewModelLocator = new ViewModelLocator();

        public static PreferencesViewModel PreferencesViewModel
        {
            get
            {
                return viewModelLocator.PreferencesViewModel;
            }
        }

        public static PowerViewModel PowerViewModel
        {
            get
            {
                return viewModelLocator.PowerViewModel;
            }
        }

        public static PredictionViewModel PredictionViewModel
        {
            get
            {
                return viewModelLocator.PredictionViewModel;
            }
        }

        public static DeltaHotViewModel DeltaHotViewModel
        {
            get
            {
                return viewModelLocator.DeltaHotViewModel;
            }
        }
    }
}
