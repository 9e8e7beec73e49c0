using CalrivioPodLib;

namespace TransferUI.ViewModel.WindowViewModel
{
    /// <summary>
    /// The device that the main window works with.
    /// </summary>
    public class DeviceViewModel : ViewModelBase
    {
        public IPod iPod { get; set; }
    }
}
