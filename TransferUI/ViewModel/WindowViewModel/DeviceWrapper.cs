/*
 * Wraps an IPod for view binding, pairing it with a bindable boolean flag and a display line built
 * once from the device's name and a localized template.
 */
using CalrivioPodLib;
using TransferUI.Utilities;

namespace TransferUI.ViewModel.WindowViewModel
{
    public class DeviceWrapper : ViewModelBase
    {
        private IPod _ipod;
        public IPod Ipod
        {
            get { return _ipod; }
            // Raises no change notification, unlike the other two properties.
            set { _ipod = value; }
        }
        public DeviceWrapper(IPod ipod)
        {
            _ipod = ipod;
            // Runs only at construction; assigning Ipod later leaves this text unchanged, and a
            // null ipod or DeviceInfo throws here.
            _deviceNameInfo = string.Format(LanguageResManager.GetResourceValue("SendLogWindow_id_6"), ipod.DeviceInfo.DeviceName); 
        }
        private bool _isSendDeviceInfo;
        public bool IsSendDeviceInfo
        {
            get { return _isSendDeviceInfo; }
            set {
                _isSendDeviceInfo = value;
                this.OnPropertyChanged("IsSendDeviceInfo");
            }
        }
        private string _deviceNameInfo;
        public string DeviceNameInfo
        {
            get { return _deviceNameInfo; }
            set { 
                _deviceNameInfo = value;
                this.OnPropertyChanged("DeviceNameInfo");
            }
        }
    }
}
