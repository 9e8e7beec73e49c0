// Stand-in for the device library: what a device tells about itself.
namespace CalrivioPodLib
{
    public class DeviceInfo
    {
        public string DeviceName { get; set; }

        public string SerialNumber { get; set; }
    }
}
