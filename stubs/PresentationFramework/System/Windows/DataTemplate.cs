// Stand-in for WPF's System.Windows.DataTemplate (tests under Mono): a template is only held; none is loaded.
namespace System.Windows
{
    public class DataTemplate
    {
    }
}
