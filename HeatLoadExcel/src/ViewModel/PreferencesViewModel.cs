/*
 * Exposes the OpenCL preferences of a PreferencesModel for binding. Each property reads and writes
 * the model directly and keeps no state of its own. On every set, it raises a change notification
 * with its own name, even when the value is unchanged.
 */
using Cloo;
using HeatLoadExcel.Model;

namespace HeatLoadExcel.ViewModel
{
    public class PreferencesViewModel : NotifyPropertyBase
    {
        private readonly PreferencesModel preferencesModel;

        public PreferencesViewModel(PreferencesModel preferencesModel)
        {
            this.preferencesModel = preferencesModel;
        }

        public bool UseOpenCL
        {
            get { return preferencesModel.UseOpenCL; }
            set { preferencesModel.UseOpenCL = value; NotifyPropertyChanged("UseOpenCL"); }
        }

        public ComputePlatform ComputePlatform
        {
            get { return preferencesModel.ComputePlatform; }
            set { preferencesModel.ComputePlatform = value; NotifyPropertyChanged("ComputePlatform"); }
        }

        public ComputeDevice ComputeDevice
        {
            get { return preferencesModel.ComputeDevice; }
            set { preferencesModel.ComputeDevice = value; NotifyPropertyChanged("ComputeDevice"); }
        }

        public ComputeDeviceTypes ComputeDeviceType
        {
            get { return preferencesModel.ComputeDeviceType; }
            set { preferencesModel.ComputeDeviceType = value; NotifyPropertyChanged("ComputeDeviceType"); }
        }
    }
}
