// Stand-in for the host platform's Chromium-based web browser control (Lantedor.Windows.Controls.WebBrowsers.Chrome.ChromeWebBrowser).
using System.Windows.Controls;

namespace Lantedor.Windows.Controls.WebBrowsers.Chrome
{
    public class ChromeWebBrowser : Control
    {
    }
}
