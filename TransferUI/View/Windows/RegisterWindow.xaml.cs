using System;
using System.Windows;
using System.Windows.Threading;
using ToolsHelper.RegisterInfo;
using TransferUI.Utilities;

namespace TransferUI.View.Windows
{
    /// <summary>
    /// Tells the trial state; its button closes it to go on once LimitCount has counted down.
    /// </summary>
    public partial class RegisterWindow : Window
    {
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public RegisterWindow()
        {
            InitializeComponent();
            Title = SoftwareInfo.getInstence().ProgramBaseInfo.AppName;
            _timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Seconds that the button counts down before it can be pressed; 0 means none.
        /// </summary>
        public int LimitCount { get; set; } = 5;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ShowCount();
            if (LimitCount > 0) _timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            LimitCount--;
            ShowCount();
            if (LimitCount <= 0) _timer.Stop();
        }

        private void ShowCount()
        {
            string text = LanguageResManager.GetResourceValue("RegisterWindow_Continue");
            ContinueButton.IsEnabled = LimitCount <= 0;
            ContinueButton.Content = LimitCount > 0 ? string.Format("{0} ({1})", text, LimitCount) : text;
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
