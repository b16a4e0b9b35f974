// Stand-in for the host workspace's unit enrollment service.
using System;
using Lantedor.Platform.Interfaces.Services.UnitEnrollment;
using Lantedor.Workspace.Services;

namespace Lantedor.Platform.Interfaces.Services
{
    public interface IUnitEnrollmentService : IService
    {
        void RegisterUnitEnroller(IUnitEnroller enroller);

        void UnregisterUnitEnroller(IUnitEnroller enroller);
    }
}
