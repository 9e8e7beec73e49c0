using TransferUI.ViewModel.WindowViewModel;

namespace TransferUI.View
{
    /// <summary>
    /// Holds the main window and its view model once App has made them.
    /// </summary>
    public class MainViewManager
    {
        private static MainViewManager _instence;

        public static MainViewManager getInstence()
        {
            if (_instence == null)
                _instence = new MainViewManager();
            return _instence;
        }

        public MainWindow MainWindowObject { get; set; }

        public MainWindowViewModel MainWindowVM { get; set; }
    }
}
