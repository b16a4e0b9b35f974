using Lantedor.Sentinel.Common.Interfaces.Dashboard;

namespace Lantedor.Platform.Windows.Controls.Dashboard
{
    /// <summary>
    /// What was done to a widget, as recorded for undo and redo.
    /// </summary>
    public enum ActionType
    {
        Add,
        Remove,
        Move,
    }

    /// <summary>
    /// One undoable change of the dashboard: the widget, what was done to it, and where it was before.
    /// </summary>
    public class HistoryItem
    {
        public HistoryItem(IWidget widget, ActionType action)
            : this(widget, action, null)
        {
        }

        public HistoryItem(IWidget widget, ActionType action, WidgetLayout layout)
        {
            Widget = widget;
            Action = action;
            Layout = layout;
        }

        public IWidget Widget { get; }

        public ActionType Action { get; }

        /// <summary>Where the widget was when the change was recorded (null when not known).</summary>
        public WidgetLayout Layout { get; }
    }
}
