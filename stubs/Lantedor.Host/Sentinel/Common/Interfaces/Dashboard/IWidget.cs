// Stand-in for the host platform's dashboard widget.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.Dashboard
{
    public interface IWidget
    {
        bool IsResizableVertically { get; }

        bool IsResizableHorizontally { get; }

        System.Windows.Size WidgetSize { get; set; }

        System.Windows.Size MinWidgetSize { get; }

        System.Windows.Size MaxWidgetSize { get; }

        System.Windows.Point Position { get; set; }

        Guid Id { get; }

        bool IsPublic { get; }

        string WidgetName { get; }

        bool IsSelected { get; set; }

        bool IsLoaded { get; set; }

        bool IsRefreshable { get; }

        bool IsPrivilegeGranted { get; }

        string SpecificConfiguration { get; set; }

        System.Windows.UIElement OptionsView { get; }

        int ZOrder { get; set; }

        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, Lantedor.Platform.Interfaces.Dashboard.IDashboardContext dashboardContext);

        /// <summary>The id of the widget's kind (shared by every widget of that kind).</summary>
        Guid WidgetTypeId { get; }
    }
}
