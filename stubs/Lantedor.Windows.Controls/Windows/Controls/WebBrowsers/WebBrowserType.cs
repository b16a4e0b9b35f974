// Stand-in for the host platform's WPF toolkit web browser engines (Lantedor.Windows.Controls.WebBrowsers).
namespace Lantedor.Windows.Controls.WebBrowsers
{
    public enum WebBrowserType
    {
        None,
        InternetExplorer,
        Cef,
        WindowsEdge
    }
}
