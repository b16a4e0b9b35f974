// Stand-in for the host platform's view of a dashboard widget's options.
namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public interface IWidgetOptionsView
    {
        IWidget WidgetData { get; set; }
    }
}
