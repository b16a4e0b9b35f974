// Stand-in for the host platform's extension of the area widget.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Area
{
    public interface IAreaWidgetExtension
    {
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace);
    }
}
