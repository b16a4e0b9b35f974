/*
 * Modal window that edits a MercuryAdvancedSettings instance bound through its Settings property.
 * The window is owned by the application's main window and reports OK as DialogResult true and
 * Cancel as false.
 */
using System.Windows;
using System.Windows.Controls;
using Lantedor.Windows.Controls.CustomWindow;

namespace Lantedor.AccessControl.Extensions.SMC.SMC.InterfaceModules.Mercury
{
    public partial class MercuryAdvancedSettingsDlg : CustomWindow
    {
        public MercuryAdvancedSettings Settings
        {
            get { return (MercuryAdvancedSettings) GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register("Settings", typeof(MercuryAdvancedSettings), typeof(MercuryAdvancedSettingsDlg));

        public MercuryAdvancedSettingsDlg()
        {
            InitializeComponent();
            // Owning the dialog by the main window keeps it above that window and closes it along
            // with it.
            Owner = Application.Current.MainWindow;
        }

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            // The caller reads this value as the return of ShowDialog; false tells it to discard
            // the edits.
            DialogResult = false;
            Close();
        }

        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // True tells the caller that the user accepted the values in Settings.
            DialogResult = true;
            Close();
        }
    }
}
