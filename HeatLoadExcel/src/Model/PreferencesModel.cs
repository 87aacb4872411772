/*
 * Holds the OpenCL preferences. OpenCL is off by default, no platform or device is chosen, and GPU
 * is the preferred device type.
 */
using Cloo;

namespace HeatLoadExcel.Model
{
	public class PreferencesModel
	{

		public bool UseOpenCL { get; set; }
		public ComputeDevice ComputeDevice { get; set; }
		public ComputePlatform ComputePlatform { get; set; }
		public ComputeDeviceTypes ComputeDeviceType { get; set; }

		public PreferencesModel()
		{
			// defaultní hodnoty
			UseOpenCL = false;
			ComputeDevice = null;
			ComputePlatform = null;
			ComputeDeviceType = ComputeDeviceTypes.Gpu;
		}
	}
}
