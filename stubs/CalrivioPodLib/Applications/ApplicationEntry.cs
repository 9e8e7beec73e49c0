// Stand-in for the device library: an app installed on the device.
namespace CalrivioPodLib.Applications
{
    public class ApplicationEntry
    {
        public string AppName { get; set; }

        public string AppStoreID { get; set; }

        public string AppKey { get; set; }

        public string Version { get; set; }

        public string PurchaseDate { get; set; }

        public string Copyright { get; set; }
    }
}
