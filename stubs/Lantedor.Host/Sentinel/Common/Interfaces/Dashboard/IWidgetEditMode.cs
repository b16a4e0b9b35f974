// Stand-in for the host platform's contract of a dashboard widget that behaves differently while its dashboard is edited.
namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public interface IWidgetEditMode
    {
        /// <summary>Whether the dashboard is being edited.</summary>
        bool IsEditMode { get; set; }

        /// <summary>Whether the widget takes mouse input while the dashboard is edited.</summary>
        bool AlowMouseEventsEditMode { get; }
    }
}
