/*
 * Lease bind result carrying the device serial number, and license data.
 */
namespace Portable.Core.Models
{
    public class LeaseBindInfo
    {
        public string DeviceSerialNumber { get; set; }
    }

    public class License
    {
        public string Data { get; set; }
    }
}
