/*
 * Titles the window with the program's name. When the window loads, it marks itself loaded and
 * opens the update window if the view model's OpenUpdate flag was already set.
 */
using System.Windows;
using ToolsHelper.RegisterInfo;
using TransferUI.Utilities;
using TransferUI.ViewModel.WindowViewModel;

namespace TransferUI.View
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Title = SoftwareInfo.getInstence().ProgramBaseInfo.AppName;
        }

        /// <summary>
        /// This becomes true once Loaded has run and is never set back to false.
        /// </summary>
        public bool IsLoadView { get; private set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IsLoadView = true;
            // The update check finished before this window was ready.
            MainWindowViewModel mainWindowViewModel = MainViewManager.getInstence().MainWindowVM;
            if (mainWindowViewModel != null && mainWindowViewModel.OpenUpdate)
                ProgramValidTools.getInstance().OpenUpdateWindow();
        }
    }
}
