/*
 * UpdateFW outcome; DeviceControl returns FailCanReUpdate for ISP and write-protect failures.
 */
namespace FWUpdaterDll.Interface
{
    public enum UpdatedStatus
    {
        None,
        Success,
        Fail,
        FailCanReUpdate,
    }
}
