/*
 * Stand-in for Cloo's ComputeDeviceTypes, the kinds of OpenCL device.
 */
namespace Cloo
{
    public enum ComputeDeviceTypes
    {
        Gpu,
    }
}
