// Stand-in for the host platform's handler of commands on area content.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Area
{
    public interface IAreaContentCommandHandler
    {
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace);
    }
}
