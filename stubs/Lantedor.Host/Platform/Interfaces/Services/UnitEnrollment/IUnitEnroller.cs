// Stand-in for the host platform's enroller of one kind of unit.
using System;

namespace Lantedor.Platform.Interfaces.Services.UnitEnrollment
{
    public interface IUnitEnroller
    {
        void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace);
    }
}
