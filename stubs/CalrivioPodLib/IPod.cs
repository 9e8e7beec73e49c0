// Stand-in for the device library: a connected device as the program sees it. No device is
// detected or connected here.
namespace CalrivioPodLib
{
    public class IPod
    {
        public DeviceInfo DeviceInfo { get; set; }
    }
}
