/*
 * Stand-in for Cloo's ComputeDevice, an OpenCL device: there is no OpenCL device here.
 */
namespace Cloo
{
    public class ComputeDevice
    {
    }
}
