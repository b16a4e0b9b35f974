using Lantedor.Windows.Controls.SurfaceEditor;

using Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards;

namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    /// <summary>
    /// Represents an image tool provided with a dashboard.
    /// </summary>
    internal interface IDashboardEquippedTool : ITool
    {
        /// <summary>
        /// Gets the tool dashboard.
        /// </summary>
        ToolDashboard Dashboard { get; }
    }
}
