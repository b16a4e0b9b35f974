using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.UnitExtensions;

/// <summary>
/// Logica di interazione per ExtensionSecuritySettingsView.xaml
/// </summary>
public partial class ExtensionSecuritySettingsView : UserControl
{
    public ExtensionSecuritySettingsView()
    {
        // Loads the XAML markup; named elements such as ctl exist only afterwards.
        InitializeComponent();
    }
}
