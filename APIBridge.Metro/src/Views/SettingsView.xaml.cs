/*
 * Builds the user control from its XAML markup; no settings logic lives here.
 */
using System.Windows.Controls;

namespace APIBridge.Metro.Views
{
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
