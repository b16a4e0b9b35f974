/*
 * Main window whose code-behind only shuts the WPF application down when the view model it
 * receives raises ApplicationReadyToClose.
 */
using Lantedor.AutoUpdate.ViewModel;
using System;
using System.Windows;

namespace Lantedor.AutoUpdate
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow(ISelfUpdaterViewModel mainViewModel)
        {
            InitializeComponent();

            mainViewModel.ApplicationReadyToClose += OnApplicationReadyToClose;
        }

        /// <summary>
        /// Static because it uses Application.Current and none of this window's state.
        /// </summary>
        private static void OnApplicationReadyToClose(object sender, EventArgs eventArgs)
        {
            Application.Current.Shutdown();
        }
    }
}
