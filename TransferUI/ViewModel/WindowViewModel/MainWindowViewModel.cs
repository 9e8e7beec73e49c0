namespace TransferUI.ViewModel.WindowViewModel
{
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Set when the update check finished before the main window had loaded; the window then
        /// opens the update window when it loads.
        /// </summary>
        public bool OpenUpdate { get; set; }

        /// <summary>
        /// The connected device; nothing here connects one, so it stays null.
        /// </summary>
        public DeviceViewModel CurrDeviceVM { get; set; }
    }
}
