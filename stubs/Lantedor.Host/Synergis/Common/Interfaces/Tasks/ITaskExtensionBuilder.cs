// Stand-in for the host platform's builder of tasks for the home page.
using System;
using System.Collections.Generic;
using Lantedor.Workspace.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.Tasks
{
    public interface ITaskExtensionBuilder
    {
        IEnumerable<ITaskExtension> Build();
    }
}
