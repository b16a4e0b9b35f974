// Stand-in for the host workspace's home page service (its task groups).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IHomeService : IService
    {
        List<IUserTask> PrivateTaskGroup { get; }

        List<IUserTask> PublicTaskGroup { get; }
    }
}
