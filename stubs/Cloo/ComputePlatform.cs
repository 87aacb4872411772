/*
 * Stand-in for Cloo's ComputePlatform, an OpenCL platform: there is no OpenCL platform here.
 */
namespace Cloo
{
    public class ComputePlatform
    {
    }
}
