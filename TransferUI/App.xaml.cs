/*
 * Checks the trial before any window exists, then builds the main window with its view model and
 * registers both with MainViewManager. After that it shows the window and starts the config
 * update.
 */
using System.Windows;
using TransferUI.Utilities;
using TransferUI.View;
using TransferUI.ViewModel.WindowViewModel;

namespace TransferUI
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ProgramValidTools.getInstance().VerifyProgramValid();
            MainWindowViewModel mainWindowViewModel = new MainWindowViewModel();
            MainWindow mainWindow = new MainWindow { DataContext = mainWindowViewModel };
            MainViewManager mainViewManager = MainViewManager.getInstence();
            // This is set before Show, because MainWindow's Loaded handler reads MainWindowVM from
            // the manager.
            mainViewManager.MainWindowVM = mainWindowViewModel;
            mainViewManager.MainWindowObject = mainWindow;
            mainWindow.Show();
            ProgramValidTools.getInstance().AutoUpdateProgramConfig();
        }
    }
}
