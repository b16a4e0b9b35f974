// Stand-in for the host platform's WPF toolkit web browser control: the engine new browsers use.
namespace Lantedor.Windows.Controls.WebBrowsers
{
    public static class WebBrowser
    {
        public static WebBrowserType DefaultType { get; set; } = WebBrowserType.Cef;
    }
}
