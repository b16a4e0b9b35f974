// Stand-in for the host platform's dashboard widget builder (a workspace component).
using System;
using System.Windows.Media;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;

namespace Lantedor.Platform.Interfaces.Dashboard
{
    public interface IWidgetBuilder : IDisposable
    {
        Guid UniqueId { get; }

        Guid Category { get; }

        int Priority { get; }

        bool IsAvailable { get; }

        bool IsSingleton { get; }

        string WidgetName { get; }

        string Description { get; }

        ImageSource Thumbnail { get; }

        bool IsSupported(WidgetBuilderContext context);

        bool HasPrivilege(Lantedor.Workspace.IWorkspace workspace);

        IWidget CreateWidget(WidgetBuilderContext context);
    }
}
