// Stand-in for the host platform's WPF toolkit Internet Explorer browser: its keyboard input setting.
namespace Lantedor.Windows.Controls.WebBrowsers.InternetExplorer
{
    public static class IEWebBrowser
    {
        public static bool UseKeyboardInputSite { get; set; }
    }
}
