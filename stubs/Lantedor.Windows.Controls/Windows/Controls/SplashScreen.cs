// Stand-in for the host platform's WPF toolkit splash screen (Lantedor.Windows.Controls.SplashScreen): a plain window.
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public class SplashScreen : Window
    {
    }
}
