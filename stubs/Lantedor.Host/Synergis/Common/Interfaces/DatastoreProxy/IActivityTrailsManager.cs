// Stand-in for the host platform's activity trail manager: records what a user did to an entity.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IActivityTrailsManager
    {
        void AddActivityTrail(Guid entity, KnownActivityTypes activityType, string description);
    }
}
